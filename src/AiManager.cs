/*
 * Runs one actor's AI as a state machine ticked by AiUpdate, fed by an event table (m_events) that
 * several sources fill: radius scans that maintain a watch list, death and vanish subscriptions on
 * the target, focus and skill target, damage-driven threat ranking, a countdown timer and queued
 * command skills. Each AiUpdate runs EventCheck, then the current state, then the global state,
 * and then EventClear wipes the per-tick event slots. HasEvent reads and consumes those slots. The
 * target, focus and skill-target properties subscribe to the chosen actor's ActorDie and
 * SkillVanish events and unsubscribe when cleared, so assignments must go through the properties.
 * Skills are sorted into 24 buckets by tactical type, each ordered by descending cooldown, and
 * CheckSkill walks a fixed strategy priority to set CurrentSkillId and CurrentSkillTarget. The
 * trailing behaviour fields are scratch state for behaviour classes, cleared by Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class AiManager : MonoBehaviour {
	
	[HideInInspector]
	public Actor m_actor; // handle of the Actor that this AI class belongs to
	/// <summary>
	/// GameObject whose AiManagerConfig component Init reads; when it is unset, m_aiManagerConfig
	/// keeps whatever value it already had.
	/// </summary>
	public GameObject AiStateConfig;
	public AiManagerConfig m_aiManagerConfig;
	
	// State info
	public AiState m_globalState;
	/// <summary>
	/// The state ticked by AiUpdate; replaced only through ChangeState or Init, both of which also
	/// arm m_needInit.
	/// </summary>
	public AiState m_currentState;
	public AiState m_currentControlState;
	
	// Event Related Properties 事件相关
	#region Event Related Properties
	const int EVENT_NUMBER = (int) AIEvent.EventNumber;
	/// <summary>
	/// Values index m_enableEvents and m_events. A new event placed before EventNumber grows the
	/// arrays automatically, but EventCheck, EventClear, HasEvent and ClearEvent each need a
	/// matching case.
	/// </summary>
	public enum AIEvent {
		ActorEnter, ThreatChange, ActorLeave, TimeOver, TargetDie, FocusDie, CommandSkill, EventNumber
	}
	/// <summary>
	/// Which events EventCheck computes and RefreshThreatList may raise; states toggle entries by
	/// integer index through SetEnableEvent.
	/// </summary>
	bool[] m_enableEvents = new bool[EVENT_NUMBER];
	/// <summary>
	/// Payload per slot: Actor[] for ActorEnter/ActorLeave, Actor for
	/// ThreatChange/TargetDie/FocusDie, bool for TimeOver and a boxed int command-skill index for
	/// CommandSkill. Null, false or -1 mean no event. Every slot starts null until EventClear or
	/// ClearEvent writes it.
	/// </summary>
	public object[] m_events = new object[EVENT_NUMBER];
	
	// AIEvent.TargetDie event
	Actor m_target = null;
	public Actor CUR_TARGET {
		get {
			return m_target;
		}
		// A god actor is ignored outright and the old target stays. Otherwise the old target is
		// released first, so assigning an actor that has a vanish buff against this actor leaves
		// the target null rather than unchanged.
		set {
			if (value != null && value.m_isGod)
				return;
			ClearTarget();
			if (value == null || !value.HasVanishBuff(m_actor))
			{
				m_target = value;
				if (m_target != null) {
					// Registers this actor in the target's be-targeted list; CUR_FOCUS and
					// CurrentSkillTarget do not do this.
					if (m_target.m_aiManager != null)
						m_target.m_aiManager.AddToBeTargetedList(m_actor);
					if (m_target.m_eventManager != null)
					{
						// Both death and vanish route to TargetDie, so either one ends targeting
						// and raises the TargetDie event.
						m_target.m_eventManager.ActorDie += TargetDie;
						m_target.m_eventManager.SkillVanish += TargetDie;
					}
				}
			}
		}
	}

	/// <summary>
	/// Dragon bosses report a position that depends on where this actor stands; other actors give
	/// their own Position. With no target the result is Vector3.zero, which cannot be told apart
	/// from an actor standing at the origin.
	/// </summary>
	public Vector3 GetCurTargetPostion() {
		if (m_target != null) {
			return m_target.IsDragonBoss ? m_target.DragonBossPosition(m_actor.Position) : m_target.Position;
		}
		return Vector3.zero;
	}

	public Vector3 GetInputTargetPostion(Actor inputTarget) {
		if (inputTarget != null) {
			return inputTarget.IsDragonBoss ? inputTarget.DragonBossPosition(m_actor.Position) : inputTarget.Position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Undoes exactly what the CUR_TARGET setter attached; the two unsubscriptions must stay in
	/// step with the two subscriptions there.
	/// </summary>
	void ClearTarget() {
		if (m_target != null) {
			if (m_target.m_aiManager != null)
				m_target.m_aiManager.RemoveFromBeTargetedList(m_actor);
			if (m_target.m_eventManager != null)
			{
				m_target.m_eventManager.ActorDie -= TargetDie;
				m_target.m_eventManager.SkillVanish -= TargetDie;
			}
			m_target = null;
		}
	}
	
	/// <summary>
	/// The handler receives the actor that raised the event, so the comparison ignores stale calls
	/// from a previous target. The dead actor is stored in the TargetDie slot before clearing, so
	/// states can read it until EventClear runs at the end of the tick.
	/// </summary>
	void TargetDie(object param) {
		if (m_target == (Actor) param) {
			m_events[(int) AIEvent.TargetDie] = m_target;
			ClearTarget();
		}
	}
	
	// AIEvent.FocusDie event
	Actor m_focusTarget = null;
	public Actor CUR_FOCUS {
		get {
			return m_focusTarget;
		}
		// Same god and vanish rules as CUR_TARGET, but the focus is not added to the be-targeted
		// list of the focused actor.
		set {
			if (value != null && value.m_isGod)
				return;
			ClearFocus();
			if (value == null || !value.HasVanishBuff(m_actor))
			{
				m_focusTarget = value;
				if (m_focusTarget != null) {
					m_focusTarget.m_eventManager.ActorDie += FocusDie;
					m_focusTarget.m_eventManager.SkillVanish += FocusDie;
				}
			}
		}
	}

	public Vector3 GetCurFocusPostion() {
		if (m_focusTarget != null) {
			return m_focusTarget.IsDragonBoss ? m_focusTarget.DragonBossPosition(m_actor.Position) : m_focusTarget.Position;
		}
		return Vector3.zero;
	}
	
	void ClearFocus() {
		if (m_focusTarget != null) {
			if (m_focusTarget.m_eventManager != null)
			{
				m_focusTarget.m_eventManager.ActorDie -= FocusDie;
				m_focusTarget.m_eventManager.SkillVanish -= FocusDie;
			}
			m_focusTarget = null;
		}
	}
	
	/// <summary>
	/// Records the focus in the FocusDie slot for this tick, then releases it; the comparison skips
	/// events from actors that are no longer focused.
	/// </summary>
	void FocusDie(object param) {
		if (m_focusTarget == (Actor) param) {
			m_events[(int) AIEvent.FocusDie] = m_focusTarget;
			ClearFocus();
		}
	}
	
	/// <summary>
	/// Uses the clear helpers directly, so no god or vanish checks run and no event slot is
	/// written.
	/// </summary>
	public void ClearAllTargets() {
		ClearTarget();
		ClearFocus();
		ClearSkillTarget();
	}
	
	// actors that currently target this actor
	List<Actor> m_beTargetedActors = new List<Actor>();
	/// <summary>
	/// Returns the live list, not a copy; callers that change it bypass the ActorDie unsubscription
	/// done in RemoveFromBeTargetedList.
	/// </summary>
	public List<Actor> BeTargetedList {
		get {
			return m_beTargetedActors;
		}
	}

	/// <summary>
	/// Called from another manager's CUR_TARGET setter with that manager's actor. Self, duplicate
	/// and god actors are skipped, and the attacker's death removes it again.
	/// </summary>
	public void AddToBeTargetedList(Actor actor) {
		if (actor != m_actor && !m_beTargetedActors.Contains(actor) && !actor.m_isGod) {
			m_beTargetedActors.Add(actor);
			actor.m_eventManager.ActorDie += RemoveFromBeTargetedList;
		}
	}

	/// <summary>
	/// Takes object so it can double as an ActorDie handler; unsubscribes only when the actor is
	/// present, so repeated calls have no further effect.
	/// </summary>
	public void RemoveFromBeTargetedList(object param) {
		Actor a = (Actor) param;
		if (m_beTargetedActors.Contains(a)) {
			a.m_eventManager.ActorDie -= RemoveFromBeTargetedList;
			m_beTargetedActors.Remove(a);
		}
	}
	
	// AIEvent.ActorEnter & AIEvent.ActorLeave
	List<Actor> m_watchActors = new List<Actor>();
	public List<Actor> WatchList {
		get {
			return m_watchActors;
		}
	}

	/// <summary>
	/// Rejects actors that have a vanish buff against this actor and god actors, returning false so
	/// EventCheck does not report them. It does not check for duplicates, so callers that need
	/// uniqueness test Contains first, as EventCheck and RefreshThreatList do.
	/// </summary>
	bool AddToWatchList(Actor a) {
		if (a.HasVanishBuff(m_actor) || a.m_isGod)
			return false;
		m_watchActors.Add(a);
		a.m_eventManager.ActorDie += RemoveFromWatchList;
		a.m_eventManager.SkillVanish += RemoveFromWatchList;
		return true;
	}

	public void AddActorListToWatchList(List<Actor> actorList) {
		foreach (Actor a in actorList) {
			AddToWatchList(a);
		}
	}

	/// <summary>
	/// Unsubscribes even when the actor is not in the list, so calling it from both death and
	/// vanish in the same frame leaves no handler behind.
	/// </summary>
	void RemoveFromWatchList(Actor a) {
		a.m_eventManager.ActorDie -= RemoveFromWatchList;
		a.m_eventManager.SkillVanish -= RemoveFromWatchList;
		if (m_watchActors.Contains(a)) {
			m_watchActors.Remove(a);
		}
	}
	
	/// <summary>
	/// Event-handler overload; the payload is the actor that died or vanished.
	/// </summary>
	void RemoveFromWatchList(object param) {
		Actor a = (Actor) param;
		RemoveFromWatchList(a);
	}
	
	// AIEvent.ThreatChange
	List<Actor> m_threatActors = new List<Actor>();
	/// <summary>
	/// Threat values parallel to m_threatActors at the same index, kept in descending order by
	/// RefreshThreatList; every insert or removal must touch both lists.
	/// </summary>
	List<float> m_threats = new List<float>();
	public List<Actor> ThreatList {
		get {
			return m_threatActors;
		}
	}
	/// <summary>
	/// Looks up the index once and removes it from both lists so the pairing of actor and threat
	/// stays aligned.
	/// </summary>
	void RemoveFromThreatList(object param) {
		Actor a = (Actor) param;
		a.m_eventManager.ActorDie -= RemoveFromThreatList;
		a.m_eventManager.SkillVanish -= RemoveFromThreatList;
		if (m_threatActors.Contains(a)) {
			int index = m_threatActors.IndexOf(a);
			m_threatActors.RemoveAt(index);
			m_threats.RemoveAt(index);
		}
	}
	
	// detect actor enter & actor leave parameters
	bool m_watchOpponentTargets = true;
	/// <summary>
	/// With m_watchOpponentTargets these choose which side's actor list the enter and leave scans
	/// read.
	/// </summary>
	bool m_watchFriendlyTargets = false;
	/// <summary>
	/// Shared by the ActorEnter and ActorLeave scans; a scan runs only on ticks when this is
	/// exactly 0.
	/// </summary>
	float m_watchTimer = 0;
	/// <summary>
	/// RefreshThreatList does nothing while this is false, so threat ranking is opt-in per state.
	/// </summary>
	bool m_isUpdateThreatList = false;
	/// <summary>
	/// Gates the ActorEnter scan even when that event is enabled.
	/// </summary>
	bool m_detectWatchRadius = false;
	/// <summary>
	/// Gates the ActorLeave scan and CheckFarAwayFromHomePosition.
	/// </summary>
	bool m_detectUnwatchRadius = false;
	
	// AIEvent.TimeOver
	float m_timer;
	#endregion
	
	// skill release
	Vector3 m_homePosition = Global.InvalidPosition; // used for returning from other places
	/// <summary>
	/// The skill chosen by CheckSkill or CheckHasAllyToHeal; INVALID_SKILL_ID means none.
	/// </summary>
	int m_currentSkillId = Global.INVALID_SKILL_ID;
	Actor m_currentSkillTarget = null;
	/// <summary>
	/// Same dragon-boss rule as GetCurTargetPostion, returning Vector3.zero when there is no skill
	/// target.
	/// </summary>
	public Vector3 GetCurrentSkillTargetPostion() {
		if (m_currentSkillTarget != null) {
			return m_currentSkillTarget.IsDragonBoss ? m_currentSkillTarget.DragonBossPosition(m_actor.Position) : m_currentSkillTarget.Position;
		}
		return Vector3.zero;
	}
	public Vector3 HomePosition {
		get {
			return m_homePosition;
		}
		set {
			m_homePosition = value;
		}
	}
	public int CurrentSkillId {
		get {
			return m_currentSkillId;
		}
		set {
			m_currentSkillId = value;
		}
	}
	public Actor CurrentSkillTarget {
		get {
			return m_currentSkillTarget;
		}
		// Same god and vanish rules as CUR_TARGET; death or vanish of the skill target only clears
		// it and raises no AI event.
		set {
			if (value != null && value.m_isGod)
				return;
			ClearSkillTarget();
			if (value == null || !value.HasVanishBuff(m_actor))
			{
				m_currentSkillTarget = value;
				if (m_currentSkillTarget != null && m_currentSkillTarget.m_eventManager != null)
				{
					m_currentSkillTarget.m_eventManager.ActorDie += SkillTargetDie;
					m_currentSkillTarget.m_eventManager.SkillVanish += SkillTargetDie;
				}
			}
		}
	}
	
	void ClearSkillTarget() {
		if (m_currentSkillTarget != null && m_currentSkillTarget.m_eventManager != null) {
			m_currentSkillTarget.m_eventManager.ActorDie -= SkillTargetDie;
			m_currentSkillTarget.m_eventManager.SkillVanish -= SkillTargetDie;
			m_currentSkillTarget = null;
		}
	}
	
	/// <summary>
	/// Clears the skill target when it dies or vanishes; no event slot is recorded for this case.
	/// </summary>
	void SkillTargetDie(object param) {
		if (m_currentSkillTarget == (Actor) param) {
			ClearSkillTarget();
		}
	}
	
	// Behavior states
	bool m_isSuspended = false;
	public bool IsSuspended {
		get {
			return m_isSuspended;
		}
	}
	
	#region Collection of boss parameters
	/// <summary>
	/// Seconds a boss stays idle before AiUpdate does any work; set in Start.
	/// </summary>
	float m_bossIdleTimer = 0f;
	#endregion
	
	#region March parameters
	float m_marchTimer = 0f;
	/// <summary>
	/// One-shot flag: the next enter or leave scan consumes it, and an enter scan then adds every
	/// living, non-vanished actor regardless of radius.
	/// </summary>
	bool m_addAllToWatchList = false;
	bool m_firstMarch = true;
	
	/// <summary>
	/// Only runs after FinishFirstMarch. Each time more than 3 seconds of frame time accumulate,
	/// the timer restarts and a forced watch-list fill is requested; at 60 fps that is about every
	/// 181 frames.
	/// </summary>
	public void UpdateMarchTimer() {
		if (!m_firstMarch) {
			m_marchTimer += Time.deltaTime;
			if (m_marchTimer > 3f) {
				m_marchTimer = 0f;
				m_addAllToWatchList = true;
			}
		}
	}
	
	public void FinishFirstMarch() {
		m_firstMarch = false;
	}
	#endregion
	
	// Initialize
	void Start() {
		// m_actor must be assigned before Start, because Init and IsBoss both dereference it.
		Init();
		// parameters for boss
		if (m_actor.IsBoss())
		{
			// Spawner.Active may be null; a boss then still gets the idle delay, while in a ladder
			// battle it starts at once.
			if (!Spawner.Active || !Spawner.Active.IsLadderBattle)
			{
				m_bossIdleTimer = DataTables.GameConst.BossIdleTime;
			}
			else
			{
				m_bossIdleTimer = 0f;
			}
		}
	}
	
	/// <summary>
	/// Clears targets through the properties so their event subscriptions are released. m_needInit
	/// is lowered before Init so it ends up true only if Init finds a start state, and
	/// ResetBehaviours must run before Init to drop handlers on the actor's event manager first.
	/// </summary>
	public void Reset() {
		m_globalState = null;
		m_currentState = null;
		m_currentControlState = null;
		// Going through the setter runs ClearTarget, which also removes this actor from the old
		// target's be-targeted list.
		CUR_TARGET = null;
		CUR_FOCUS = null;
		m_watchActors.Clear();
		m_watchTimer = 0;
		m_threatActors.Clear();
		m_threats.Clear();
		m_isUpdateThreatList = false;
		m_watchFriendlyTargets = false;
		m_watchOpponentTargets = true;
		m_detectWatchRadius = false;
		m_detectUnwatchRadius = false;
		HomePosition = Global.InvalidPosition; // used for returning from other places
		CurrentSkillId = Global.INVALID_SKILL_ID;
		CurrentSkillTarget = null;
		m_timer = 0;
		m_isSuspended = false;
		m_marchTimer = 0;
		m_firstMarch = true;
		m_addAllToWatchList = false;
		m_needInit = false;
		ResetBehaviours();
		Init();
	}
	
	/// <summary>
	/// Reads the config, initialises every configured state, then resolves the global and start
	/// states by name. The start state's BehaviourInit is deferred to the first AiUpdate through
	/// m_needInit.
	/// </summary>
	void Init() {
		if (AiStateConfig != null) {
			m_aiManagerConfig = AiStateConfig.GetComponent<AiManagerConfig>();
		}
		else {
			Debug.Log("AiStateConfig is null: " + m_actor.name);
		}
		// GetStateArray returns null when the config or its state array is missing, which skips
		// all state setup and leaves both states as they were.
		List<AiState> stateArray = GetStateArray();
		if (stateArray != null && stateArray.Count > 0) {
			foreach(AiState state in m_aiManagerConfig.AiStateArray) {
				state.Init();
			}
			// Names are matched exactly; a wrong name only logs an error and leaves that state
			// null, and AiUpdate then skips it.
			m_globalState = FindState(m_aiManagerConfig.GlobleStateName);
			m_currentState = FindState(m_aiManagerConfig.StartStateName);
			if (m_globalState == null) {
				UnityEngine.Debug.LogError("Error! AI global state name is wrongly assigned in actor: " + m_actor.gameObject.name);
			}
			else {
				m_globalState.StateInit(this);
			}
			if (m_currentState == null) {
				UnityEngine.Debug.LogError("Error! AI start state name is wrongly assigned in actor: " + m_actor.gameObject.name);
			}
			else {
				m_currentState.StateInit(this);
				m_needInit = true;
			}
		}
	}
	
	/// <summary>
	/// Null return is the only signal of a missing config; both cases are logged with the actor's
	/// name.
	/// </summary>
	public List<AiState> GetStateArray() {
		if (m_aiManagerConfig == null || m_aiManagerConfig.AiStateArray == null) {
			if (m_aiManagerConfig == null)
				Debug.Log("m_aiManagerConfig is null: " + m_actor.name);
			else
				Debug.Log("m_aiManagerConfig AiStateArray is null: " + m_actor.name);
			return null;
		}
		return m_aiManagerConfig.AiStateArray;
	}
	
	public int GetEnableEventsLen() {
		return m_enableEvents.Length;
	}
	
	/// <summary>
	/// The index is an AIEvent value cast to int; anything outside 0 to EVENT_NUMBER-1 throws.
	/// </summary>
	public bool GetEnableEvent(int i) {
		return m_enableEvents[i];
	}
	
	public void SetEnableEvent(int i, bool val) {
		m_enableEvents[i] = val;
	}
	
	// Update
	public void AiUpdate() {
		// A suspended AI does no countdown, no event checks and no state updates, so timers and
		// watch scans resume where they stopped.
		if (m_isSuspended)
			return;
		// The boss idle delay consumes whole ticks: with BossIdleTime 2 at 50 fps, the AI skips
		// about 100 ticks before its first event check.
		if (m_bossIdleTimer > 0)
		{
			m_bossIdleTimer -= UnityEngine.Time.deltaTime;
			return;
		}
		
		// Events are computed before the state update so states react to this tick's perception.
		EventCheck();
		if (m_currentState != null) {
			// BehaviourInit runs lazily on the first tick after a state change, and the shared
			// flags are reset first so the new behaviour never sees the previous one's IsEnded or
			// MoveCompleted.
			if (m_needInit) {
				m_needInit = false;
				IsEnded = false;
				MoveCompleted = false;
				LastTime = 0;
				m_currentState.BehaviourInit(this);
			}
			// State_Normal needs no handling; only End and Interrupted get callbacks, and the
			// current state itself is not replaced here.
			StateExecutionResult result = m_currentState.StateUpdate(this);
			if (result == StateExecutionResult.State_End) {
				m_currentState.StateEnd(this);
			}
			else if (result == StateExecutionResult.State_Interrupted) {
				m_currentState.StateInterrupted(this);
			}
		}
		// The global state runs after the current state every tick and its result is ignored.
		if (m_globalState != null) {
			m_globalState.StateUpdate(this);
		}
		// Slots not consumed this tick are wiped here, except CommandSkill, which persists until
		// HasEvent or ClearEvent sets it to -1.
		EventClear();
	}
	
	/// <summary>
	/// m_behaviour is tested as a Unity object, so a destroyed behaviour counts as absent.
	/// </summary>
	public void Suspend() {
		m_isSuspended = true;
		if (m_currentState != null && m_currentState.m_behaviour)
		{
			m_currentState.m_behaviour.Suspend();
		}
	}
	
	/// <summary>
	/// Fires the current state's interrupt handling without changing the suspended flag.
	/// </summary>
	public void Interrput() {
		if (m_currentState != null)
		{
			m_currentState.StateInterrupted(this);
		}
	}
	
	public void Resume() {
		m_isSuspended = false;
		if (m_currentState != null && m_currentState.m_behaviour)
		{
			m_currentState.m_behaviour.Resume();
		}
	}
	
	// return the state changed to
	public AiState ChangeState(AiState state) {
		// Null is accepted and leaves the AI without a current state. The previous state gets no
		// end call, and StateInit runs at once while BehaviourInit waits for the next AiUpdate.
		m_currentState = state;
		if (m_currentState != null)
		{
			m_currentState.StateInit(this);
			m_needInit = true;
		}
		return m_currentState;
	}
	
	// return the state changed to
	public AiState ChangeState(string name) {
		// An unknown name resolves to null, which clears the current state.
		return ChangeState(FindState(name));
	}
	
	/// <summary>
	/// Returns the first state whose Name equals the argument exactly, which needs a loaded config
	/// because the loop enumerates GetStateArray's result directly.
	/// </summary>
	AiState FindState(string name) {
		foreach(AiState state in GetStateArray()) {
			if (state.Name.Equals(name)) {
				return state;
			}
		}
		return null;
	}
	
	/// <summary>
	/// With no current state, no event is computed and the TimeOver countdown pauses.
	/// </summary>
	void EventCheck() {
		if (m_currentState == null) {
			return;
		}
		
		// check if targets are still active
		if (CUR_TARGET != null) {
			// Uses the setter, so the target is released without writing the TargetDie slot.
			if (CUR_TARGET.ReadyToDie || !CUR_TARGET.gameObject.activeInHierarchy) {
				// do not set ai event here to make sure it won't trigger multiple times
				// will be done by AIEvent.TargetDie event
				CUR_TARGET = null;
			}
		}
		if (CUR_FOCUS != null) {
			if (CUR_FOCUS.ReadyToDie || !CUR_FOCUS.gameObject.activeInHierarchy) {
				// do not set ai event here to make sure it won't trigger multiple times
				// will be done by AIEvent.TargetDie event
				CUR_FOCUS = null;
			}
		}
		// The skill target gets the same liveness check but has no event of its own.
		if (CurrentSkillTarget != null) {
			if (CurrentSkillTarget.ReadyToDie || !CurrentSkillTarget.gameObject.activeInHierarchy) {
				CurrentSkillTarget = null;
			}
		}
		
		// check enabled events
		for (int i = 0; i < EVENT_NUMBER; i++) {
			if (m_enableEvents[i]) {
				// Only ActorEnter, ActorLeave and TimeOver need per-tick work; other enabled
				// events are raised by handlers or RefreshThreatList.
				switch ((AIEvent) i) {
				case AIEvent.ActorEnter:
				case AIEvent.ActorLeave:
					// Enter and leave share one case; each exits early when its own radius
					// detection is switched off.
					if ((i == (int) AIEvent.ActorEnter && !m_detectWatchRadius) || (i == (int) AIEvent.ActorLeave && !m_detectUnwatchRadius))
						break;
					
					// execute this only when interval meets
					if (m_watchTimer == 0)
					{
						// tmp stays null when the actor's tag is neither side's tag or both watch
						// flags are false, and the scan then reports an empty array.
						Actor[] tmp = null;
						// detect opponents and friendlies
						if (m_watchOpponentTargets && m_watchFriendlyTargets) {
							// Watching both sides combines enemies first, then the player's side,
							// into one array.
							tmp = new Actor[BattleScene.Active.EnemyActors.Count + BattleScene.Active.MyselfActors.Count];
							BattleScene.Active.EnemyActors.CopyTo(tmp);
							BattleScene.Active.MyselfActors.CopyTo(tmp, BattleScene.Active.EnemyActors.Count);
						}
						// detect opponents but not friendlies
						else if ((m_actor.gameObject.tag == Global.TAG_MYSELF && m_watchOpponentTargets) || (m_actor.gameObject.tag == Global.TAG_ENEMY && m_watchFriendlyTargets))
							tmp = BattleScene.Active.EnemyActors.ToArray();
						// detect friendlies but not opponents
						else if ((m_actor.gameObject.tag == Global.TAG_ENEMY && m_watchOpponentTargets) || (m_actor.gameObject.tag == Global.TAG_MYSELF && m_watchFriendlyTargets))
							tmp = BattleScene.Active.MyselfActors.ToArray();
						
						Vector3 m_pos = m_actor.Position;
						List<Actor> events = new List<Actor>();
						
						// The forced fill is consumed by whichever enter or leave scan runs first,
						// even though only the enter branch uses it.
						bool forceAdd = false;
						if (m_addAllToWatchList) {
							forceAdd = true;
							m_addAllToWatchList = false;
						}
						
						if (tmp != null) {
							foreach (Actor actor in tmp) {
								// Dead or dying actors are skipped here; the pruning loop below
								// also drops dying ones that are already watched.
								if (actor != null && !actor.ReadyToDie && actor.ActorState != Actor.Actor_State.DIE) {
									
									Vector3 position = actor.Position;
									// Squared distances avoid a square root: WATCH_RADIUS 10 gives
									// a limit of 100, so an actor offset by (6,0,8) has dis2 100
									// and enters.
									float dis2 = (m_pos - position).sqrMagnitude;
									
									if (i == (int) (AIEvent.ActorEnter)) {		
										// Inside the radius or forced in; AddToWatchList can still
										// refuse god or vanished actors, and those are not
										// reported.
										if (dis2 <= m_actor.WATCH_RADIUS * m_actor.WATCH_RADIUS || (forceAdd && !actor.HasVanishBuff(m_actor))) {
											if (!m_watchActors.Contains(actor)) {
												if (AddToWatchList(actor))
													events.Add(actor);
											}
										}
									}
									else if (i == (int) (AIEvent.ActorLeave)) {
										// Leaving uses UNWATCH_RADIUS with >=. With radii 10 and
										// 15, an actor at distance 12 keeps whatever status it
										// had, which stops it flickering in and out.
										if (dis2 >= m_actor.UNWATCH_RADIUS * m_actor.UNWATCH_RADIUS) {
											if (m_watchActors.Contains(actor)) {
												RemoveFromWatchList(actor);
												events.Add(actor);
											}
										}
									}
								}
							}
						}
										
						// An array is stored even when empty; HasEvent treats an empty array as no
						// event.
						m_events[i] = events.ToArray();
					}
					
					// Both passes add to the same timer, so with both enabled the leave scan only
					// sees 0 right after the enter pass resets it. With dt 0.1 and an interval of
					// 0.5: tick 1 enter scans (timer 0.2 after both), tick 2 reaches 0.4, tick 3
					// enter reaches 0.5 and resets, then leave scans.
					m_watchTimer += Time.deltaTime;
					if (i == (int) AIEvent.ActorEnter) {
						if (m_watchTimer >= m_actor.WATCH_DETECT_INTEVAL) {
							m_watchTimer = 0;
						}
					}
					else if (i == (int) AIEvent.ActorLeave) {
						if (m_watchTimer >= m_actor.UNWATCH_DETECT_INTEVAL) {
							m_watchTimer = 0;
						}
					}
					
					// Runs on every enter or leave pass, not just scan ticks. Entries are
					// collected first because RemoveFromWatchList changes m_watchActors, which
					// cannot be done while enumerating it.
					List<Actor> removelist = new List<Actor>();
					foreach(Actor actor in m_watchActors) {
						if (actor == null || actor.ReadyToDie) {
							removelist.Add(actor);
						}
					}
					for (int j = 0; j < removelist.Count; j++)
					{
						RemoveFromWatchList(removelist[j]);
					}
					
					// check if targets are still active
					// to make sure threatList checks are performed after watchList checks,
					// that no invalid target in watchList but may be in threatList
					if (CUR_TARGET != null) {
						if (CUR_TARGET.ReadyToDie || !CUR_TARGET.gameObject.activeInHierarchy) {
							// do not set ai event here to make sure it won't trigger multiple times
							// will be done by AIEvent.TargetDie event
							CUR_TARGET = null;
						}
					}
					if (CUR_FOCUS != null) {
						if (CUR_FOCUS.ReadyToDie || !CUR_FOCUS.gameObject.activeInHierarchy) {
							// do not set ai event here to make sure it won't trigger multiple times
							// will be done by AIEvent.TargetDie event
							CUR_FOCUS = null;
						}
					}
					if (CurrentSkillTarget != null) {
						if (CurrentSkillTarget.ReadyToDie || !CurrentSkillTarget.gameObject.activeInHierarchy) {
							CurrentSkillTarget = null;
						}
					}
					
					break;
					
				case AIEvent.TimeOver:
					// Counts down only while positive and fires once when it crosses to zero or
					// below. SetTimer(1) with dt 0.25 fires on the fourth enabled tick.
					if (m_timer > 0) {
						m_timer -= Time.deltaTime;
						if (m_timer <= 0) {
							m_events[i] = true;
						}
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// The CommandSkill slot is deliberately absent so a pending command survives across ticks.
	/// </summary>
	void EventClear() {
		for (int i = 0; i < EVENT_NUMBER; i++) {
			switch ((AIEvent)i) {
			case AIEvent.ActorEnter:
			case AIEvent.ThreatChange:
			case AIEvent.ActorLeave:
			case AIEvent.TargetDie:
			case AIEvent.FocusDie:
				m_events[i] = null;
				break;
			case AIEvent.TimeOver:
				m_events[i] = false;
				break;
			}
		}
	}
	
	/// <summary>
	/// The two-argument form consumes the event it reports.
	/// </summary>
	public bool HasEvent(AIEvent evt, out object temp) {
		return HasEvent(evt, out temp, true);
	}
	
	/// <summary>
	/// temp always receives the raw slot, even when the result is false. A null slot returns false
	/// before any cast, which covers TimeOver and CommandSkill before their first reset.
	/// </summary>
	public bool HasEvent(AIEvent evt, out object temp, bool clearEvent) {
		bool hasEvent = false;
		temp = m_events[(int)evt];
		if (temp == null) {
			return hasEvent;
		}
		switch (evt) {
		case AIEvent.ActorEnter:
		case AIEvent.ActorLeave:
			// An empty array reports false but is still cleared when clearEvent is set.
			hasEvent = ((Actor[])m_events[(int) evt]) != null && ((Actor[])m_events[(int) evt]).Length > 0;
			if (clearEvent) {
				m_events[(int) evt] = null;
			}
			break;
			
		case AIEvent.ThreatChange:
		case AIEvent.TargetDie:
		case AIEvent.FocusDie:
			hasEvent = (Actor) m_events[(int) evt] != null;
			if (clearEvent) {
				m_events[(int) evt] = null;
			}
			break;
			
		case AIEvent.TimeOver:
			// The slot holds a boxed bool once EventCheck or EventClear has written it, so the
			// unboxing cast matches.
			hasEvent = (bool) m_events[(int) evt];
			if (clearEvent) {
				m_events[(int) evt] = false;
			}
			break;
			
		case AIEvent.CommandSkill:
			// A non-negative index means a command is pending; consuming it writes -1, matching
			// ClearEvent.
			int skillIndex = (int) temp;
			if (skillIndex >= 0)
			{
				hasEvent = true;
			}
			if (clearEvent) {
				m_events[(int) evt] = -1;
			}
			break;
		}
		return hasEvent;
	}
	
	/// <summary>
	/// Resets a slot to the same empty value EventClear or HasEvent would use.
	/// </summary>
	public void ClearEvent(AIEvent evt) {
		switch (evt) {
		case AIEvent.ActorEnter:
		case AIEvent.ThreatChange:
		case AIEvent.ActorLeave:
		case AIEvent.TargetDie:
		case AIEvent.FocusDie:
			m_events[(int) evt] = null;
			break;
			
		case AIEvent.TimeOver:
			m_events[(int) evt] = false;
			break;
		case AIEvent.CommandSkill:
			m_events[(int) evt] = -1;
			break;
		}
	}
	
	/// <summary>
	/// Active only while SetUpdateThreatList(true) is in effect. The attacker is also put on the
	/// watch list, and the two threat lists stay sorted by descending accumulated damage.
	/// </summary>
	public void RefreshThreatList(float damage, Actor Attacker) {
		if (!m_isUpdateThreatList) {
			return;
		}
		
		if (Attacker.HasVanishBuff(m_actor) || Attacker.m_isGod)
			return;
		
		if (!m_watchActors.Contains(Attacker)) {
			AddToWatchList(Attacker);
		}
		
		// if the latest threat becomes the top threatening actor
		bool newThreatActor = false;
		if (!m_threatActors.Contains(Attacker)) {
			// The bound includes Count so an empty list, or damage below every entry, inserts at
			// the end. Ties go ahead of existing entries: [50,30] plus a new 30 gives
			// [50,30(new),30].
			for (int i = 0; i <= m_threatActors.Count; i++) {
				if (i == m_threatActors.Count || m_threats[i] <= damage) {
					m_threatActors.Insert(i, Attacker);
					m_threats.Insert(i, damage);
					Attacker.m_eventManager.ActorDie += RemoveFromThreatList;
					Attacker.m_eventManager.SkillVanish += RemoveFromThreatList;
					if (i == 0)
						newThreatActor = true;
					break;
				}
			}
		}
		else {
			// An existing attacker gains the damage and moves up to the first slot holding a
			// smaller threat: [50,30,20] with +40 on the third gives 60, which moves to index 0
			// and counts as a new top threat.
			int index = m_threatActors.IndexOf(Attacker);
			m_threats[index] += damage;
			for (int i = 0; i < index; i++) {
				if (m_threats[i] < m_threats[index]) {
					Actor temp = m_threatActors[index];
					float tmp = m_threats[index];
					for (int j = index; j > i; j--) {
						m_threatActors[j] = m_threatActors[j-1];
						m_threats[j] = m_threats[j-1];
					}
					m_threatActors[i] = temp;
					m_threats[i] = tmp;
					if (i == 0)
						newThreatActor = true;
					break;
				}
			}
		}
		// ThreatChange fires only when the attacker becomes the top entry and the event is
		// enabled, carrying the attacker as payload.
		if (newThreatActor && m_enableEvents[(int) AIEvent.ThreatChange]) {
			m_events[(int) AIEvent.ThreatChange] = Attacker;
		}
	}
	
	public void ClearThreatList() {
		m_threatActors.Clear();
		m_threats.Clear();
	}
	
	/// <summary>
	/// Bounds are percents (0 to 100) and the actor's HP fraction is compared to them after
	/// dividing by 100, inclusive at both ends: hpmin 20 and hpmax 50 pass for fractions 0.2 to
	/// 0.5.
	/// </summary>
	public AiConditionData.ConditionResultType CheckHitpoint(float hpmin, float hpmax) {
		if (m_actor.GetHpPercent() <= hpmax / 100 && m_actor.GetHpPercent() >= hpmin / 100) {
			return AiConditionData.ConditionResultType.CheckHitpointTrue;
		}
		else {
			return AiConditionData.ConditionResultType.CheckHitpointFalse;
		}
	}
	
	public AiConditionData.ConditionResultType CheckChangeStateEvent() {
		return AiConditionData.ConditionResultType.CheckChangeStateEventFalse;
	}
	
	#region Skill Management
	
	/// <summary>
	/// Registration order defines the indices that UseCommandSkill, PushCommandSkill and the
	/// CommandSkill event carry.
	/// </summary>
	[HideInInspector]
	public List<Skill> m_commandSkill = new List<Skill>();
	/// <summary>
	/// Primary target per command skill, parallel to m_commandSkill.
	/// </summary>
	List<SkillAiData.SkillAvailableTarget> m_commandSkillTarget = new List<SkillAiData.SkillAvailableTarget>();
	/// <summary>
	/// One bucket per tactical type, so TacticalType from the AI table must lie in 0 to 23.
	/// CheckSkill indexes buckets by literal numbers (23, 2, 20, 4, 5 and so on) that have to match
	/// the StategyType values it checks alongside.
	/// </summary>
	List<Skill>[] m_skills = new List<Skill>[24];
	/// <summary>
	/// Primary targets, parallel to m_skills bucket by bucket.
	/// </summary>
	List<SkillAiData.SkillAvailableTarget>[] m_skillTargets = new List<SkillAiData.SkillAvailableTarget>[24];

	List<string> commandSkillHistory = new List<string>();

	/// <summary>
	/// Skills without a skill table row are skipped; a missing AI data row defaults the target to
	/// Enemy.
	/// </summary>
	public void RegisterCommandSkill(Skill skill) {
		if (skill == null) return;
		Tab_Skill skillTable = TableManager.GetSkillByID(skill.GetSkillId());
		if (skillTable != null) {
			Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
			SkillAiData.SkillAvailableTarget target = SkillAiData.SkillAvailableTarget.Enemy;
			if (aiDataTable != null) {
				target = (SkillAiData.SkillAvailableTarget) aiDataTable.PrimaryTarget;
			}
			if (m_commandSkill != null) {
				m_commandSkill.Add(skill);
				m_commandSkillTarget.Add(target);
			}
		}
	}
	
	/// <summary>
	/// Inserts before the first registered skill with a shorter cooldown, so equal cooldowns keep
	/// registration order. With CDs [10,5], a 7 gives [10,7,5] and a 5 gives [10,5,5]; "first"
	/// choices therefore prefer long cooldowns and "last" choices short ones.
	/// </summary>
	public void RegisterSkill(Skill skill) {
		if (skill == null) return;
		Tab_Skill skillTable = TableManager.GetSkillByID(skill.GetSkillId());
		
		if (skillTable != null) {
			Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
			int type = -1;
			SkillAiData.SkillAvailableTarget target = SkillAiData.SkillAvailableTarget.Enemy;
			// A skill without AI data goes into the DealDamage bucket with an Enemy target.
			if (aiDataTable == null) {	// default skill has no aiDataTable
				type = (int) SkillAiData.StategyType.DealDamage;		// only default skill has type 1
			}
			else {
				type = aiDataTable.TacticalType;
				target = (SkillAiData.SkillAvailableTarget) aiDataTable.PrimaryTarget;
			}
			// skills of the same type are kept ordered by descending cd time
			bool hasRegister = false;
			if (m_skills[type] != null) {
				for (int i = 0; i < m_skills[type].Count; i++) {
					Tab_Skill tmp = TableManager.GetSkillByID(m_skills[type][i].GetSkillId());
					// Looks up each registered skill's table row by id to compare cooldowns; both
					// lists receive the insert at the same index.
					if (skillTable.CDTime > tmp.CDTime) {
						m_skills[type].Insert(i, skill);
						m_skillTargets[type].Insert(i, target);
						hasRegister = true;
						break;
					}
				}
			}
			
			// Lists are created lazily, so a bucket stays null until its first skill arrives;
			// readers check for null before use.
			if (!hasRegister) {
				if (m_skills[type] == null) {
					m_skills[type] = new List<Skill>();
					m_skillTargets[type] = new List<SkillAiData.SkillAvailableTarget>();
				}
				m_skills[type].Add(skill);
				m_skillTargets[type].Add(target);
			}
		}
	}
	
	/// <summary>
	/// Lists are emptied but kept allocated; command skills are not touched.
	/// </summary>
	public void UnregisterAllSkills() {
		for (int i = 0; i < m_skills.Length; i++) {
			if (m_skills[i] != null) {
				m_skills[i].Clear();
				m_skillTargets[i].Clear();
			}
		}
	}
	
	/// <summary>
	/// Classifies the head of the command queue by its AI data PrimaryTarget: 1 self, 2 ally, 3
	/// enemy. Any other value, a missing row or an empty queue gives None.
	/// </summary>
	public AiConditionData.ConditionResultType CheckCommandSkill() {
		int id = GetCommandSkill();
		if (id != Global.INVALID_SKILL_ID)
		{
			Tab_Skill skillTable = TableManager.GetSkillByID(id);
			if (skillTable != null) {
				Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
				if (aiDataTable != null) {
					if (aiDataTable.PrimaryTarget == 2)
					{
						return AiConditionData.ConditionResultType.CheckCommandSkillAlly;
					}
					else if (aiDataTable.PrimaryTarget == 3)
					{
						return AiConditionData.ConditionResultType.CheckCommandSkillEnemy;
					}
					else if (aiDataTable.PrimaryTarget == 1)
					{
						return AiConditionData.ConditionResultType.CheckCommandSkillSelf;
					}
				}
			}
		}
		return AiConditionData.ConditionResultType.CheckCommandSkillNone;
	}
	
	/**
	 * checkRatio: the ratio that should check whether use skill
	 * healAlertPercent: the hp percent below which heal related skills are considered
	 * inDangerAlertPercent: the hp percent below which the actor or target is in danger
	 * lowCDBound: the smallest skill cd to define low and high priority skill
	 * 
	 * CDTime’s unit is second
	 */
	public AiConditionData.ConditionResultType CheckSkill(float checkRatio, float healAlertPercent, float inDangerAlertPercent, float lowCDBound) {
		
		// Random.Range over 0 to 100 makes checkRatio a percentage: 30 lets roughly 30% of calls
		// go on to choose a skill.
		if (Random.Range(0f, 100f) > checkRatio)
			return AiConditionData.ConditionResultType.CheckSkillFalse;
		
		// Thresholds become fractions to match GetHpPercent; 50 becomes 0.5.
		healAlertPercent /= 100;
		inDangerAlertPercent /= 100;
		
		// The previous choice is wiped first, so an early false return leaves no skill selected.
		CurrentSkillId = Global.INVALID_SKILL_ID;
		CurrentSkillTarget = null;
		
		// if now doing something else, do not select a skill
		if (m_actor.m_SkillManager.HasActiveSkill()) {
			return AiConditionData.ConditionResultType.CheckSkillFalse;
		}

		// use high priority skill at a constant prob; related skills, e.g. channel skill, may not have low use skill priority
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.HighestPriority)) {
			// A usable highest-priority skill wins outright with no target. The else-if means the
			// heal logic is skipped whenever this strategy has an available skill.
			CurrentSkillId = ChooseFirstAvailableSkill(m_skills[23]);
			if (CurrentSkillId != Global.INVALID_SKILL_ID) {
				CurrentSkillTarget = null;
				return AiConditionData.ConditionResultType.CheckSkillTrue;
			}
		}
		// use low priority skills on heal or taunt first
		else if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Heal)) {
			// Self first: below the heal alert, being also below the danger alert picks the first
			// (longest cooldown) heal, otherwise the last (shortest cooldown). With alerts 50 and
			// 20, HP 0.15 takes the first.
			if (m_actor.GetHpPercent() < healAlertPercent) {
				CurrentSkillTarget = m_actor;
				if (CurrentSkillTarget != null) {
					if (CurrentSkillTarget.GetHpPercent() < inDangerAlertPercent)
						CurrentSkillId = ChooseFirstAvailableSkill(m_skills[2]);
					else
						CurrentSkillId = ChooseLastAvailableSkill(m_skills[2]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
						return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
			else {
				// Otherwise the focus is preferred over the target as a heal recipient, and it
				// must share this actor's tag and be below the heal alert.
				Actor healTarget = null;
				if (CUR_FOCUS != null && CUR_FOCUS.GetHpPercent() < healAlertPercent && CUR_FOCUS.gameObject.tag == m_actor.gameObject.tag)
					healTarget = CUR_FOCUS;
				else if (CUR_TARGET != null && CUR_TARGET.GetHpPercent() < healAlertPercent && CUR_TARGET.gameObject.tag == m_actor.gameObject.tag)
					healTarget = CUR_TARGET;
				if (healTarget != null) {
					// In danger, heal skills are searched from longest cooldown down, restricted
					// to those whose primary target is Ally.
					if (healTarget.GetHpPercent() < inDangerAlertPercent) {
						for (int i = 0; i < m_skills[2].Count; i++) {
							if (m_skillTargets[2][i] == SkillAiData.SkillAvailableTarget.Ally) {
								int skillId = m_skills[2][i].GetSkillId();
								if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
									CurrentSkillId = skillId;
									if (CurrentSkillId != Global.INVALID_SKILL_ID) {
										CurrentSkillTarget = healTarget;
										return AiConditionData.ConditionResultType.CheckSkillTrue;
									}
								}
							}
						}
					}
					else {
						// Not in danger, the same Ally-only search runs from the shortest cooldown
						// up.
						for (int i = m_skills[2].Count - 1; i >= 0; i--) {
							if (m_skillTargets[2][i] == SkillAiData.SkillAvailableTarget.Ally) {
								int skillId = m_skills[2][i].GetSkillId();
								if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
									CurrentSkillId = skillId;
									if (CurrentSkillId != Global.INVALID_SKILL_ID) {
										CurrentSkillTarget = healTarget;
										return AiConditionData.ConditionResultType.CheckSkillTrue;
									}
								}
							}
						}
					}
				}
			}
		}
		// Taunt picks a same-tag focus or target under the heal alert, again choosing the first
		// skill in danger and the last otherwise.
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Taunt)) {
			if (CUR_FOCUS != null && CUR_FOCUS.gameObject.tag == m_actor.gameObject.tag && CUR_FOCUS.GetHpPercent() < healAlertPercent)
				CurrentSkillTarget = CUR_FOCUS;
			else if (CUR_TARGET != null && CUR_TARGET.gameObject.tag == m_actor.gameObject.tag && CUR_TARGET.GetHpPercent() < healAlertPercent)
				CurrentSkillTarget = CUR_TARGET;
			
			if (CurrentSkillTarget != null) {
				if (CurrentSkillTarget.GetHpPercent() < inDangerAlertPercent)
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[20]);
				else
					CurrentSkillId = ChooseLastAvailableSkill(m_skills[20]);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
					return AiConditionData.ConditionResultType.CheckSkillTrue;
			}
		}

		// under attack and has danger trigger skills
		if (m_actor.GetHpPercent() < inDangerAlertPercent && CUR_TARGET != null && CUR_TARGET.gameObject.tag != m_actor.gameObject.tag) {
			// Self-preservation only when this actor is in danger and the target is hostile, tried
			// in order: Retreat, PushAway, DamageAvoidTempEnhance, SelfExplode. The first two
			// require the skill's MaxDistance to cover the current distance.
			float m_distToTarget = Vector3.Distance(m_actor.Position, GetCurTargetPostion());
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Retreat)) {
				CurrentSkillId = ChooseFirstNearAvailableSkill(m_skills[4], m_distToTarget);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = CUR_TARGET;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.PushAway)) {
				CurrentSkillId = ChooseFirstNearAvailableSkill(m_skills[5], m_distToTarget);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = CUR_TARGET;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.DamageAvoidTempEnhance)) {
				CurrentSkillId = ChooseFirstAvailableSkill(m_skills[14]);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = m_actor;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.SelfExplode)) {
				CurrentSkillId = ChooseFirstAvailableSkill(m_skills[22]);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = CUR_TARGET;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
		}
		
		// Long-term buffs target by PrimaryTarget: 2 prefers a same-tag focus, then a same-tag
		// target, then self; 1 is self; other values do not cast here.
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.LongTermBuff)) {
			// select a long term buff skill, if any
			int buffSkillId = ChooseFirstAvailableSkill(m_skills[9]);
			Tab_Skill skillTable = TableManager.GetSkillByID(buffSkillId);
			if (skillTable != null) {
				Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
				if (aiDataTable != null) {
					// pick a target to buff
					if (aiDataTable.PrimaryTarget == 2) {
						CurrentSkillId = buffSkillId;
						if (CurrentSkillId != Global.INVALID_SKILL_ID) {
							if (CUR_FOCUS != null && CUR_FOCUS.gameObject.tag == m_actor.gameObject.tag)
								CurrentSkillTarget = CUR_FOCUS;
							else if (CUR_TARGET != null && CUR_TARGET.gameObject.tag == m_actor.gameObject.tag)
								CurrentSkillTarget = CUR_TARGET;
							else
								CurrentSkillTarget = m_actor;
							return AiConditionData.ConditionResultType.CheckSkillTrue;
						}
					}
					else if (aiDataTable.PrimaryTarget == 1) {
						CurrentSkillId = buffSkillId;
						if (CurrentSkillId != Global.INVALID_SKILL_ID) {
							CurrentSkillTarget = m_actor;
							return AiConditionData.ConditionResultType.CheckSkillTrue;
						}
					}
				}
			}
		}
		// Summons are cast without a target.
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Summon)) {
			CurrentSkillId = ChooseFirstAvailableSkill(m_skills[17]);
			if (CurrentSkillId != Global.INVALID_SKILL_ID) {
				CurrentSkillTarget = null;
				return AiConditionData.ConditionResultType.CheckSkillTrue;
			}
		}
		// TacticalTypePara names the debuff type the skill removes; a same-tag target carrying it
		// comes first, then this actor.
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.DebuffClear)) {
			int skillId = ChooseFirstAvailableSkill(m_skills[18]);
			Tab_Skill skillTable = TableManager.GetSkillByID(skillId);
			if (skillTable != null) {
				Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
				if (aiDataTable != null) {
					if (CUR_TARGET != null && CUR_TARGET.gameObject.tag == m_actor.gameObject.tag && CUR_TARGET.HasDebuffType(aiDataTable.TacticalTypePara)) {
						CurrentSkillId = skillId;
						if (CurrentSkillId != Global.INVALID_SKILL_ID) {
							CurrentSkillTarget = CUR_TARGET;
							return AiConditionData.ConditionResultType.CheckSkillTrue;
						}
					}
					if (m_actor.HasDebuffType(aiDataTable.TacticalTypePara)) {
						CurrentSkillId = skillId;
						if (CurrentSkillId != Global.INVALID_SKILL_ID) {
							CurrentSkillTarget = m_actor;
							return AiConditionData.ConditionResultType.CheckSkillTrue;
						}
					}
				}
			}
		}
		
		// start to select skills to fight against enemy
		if (CUR_TARGET != null && CUR_TARGET.gameObject.tag != m_actor.gameObject.tag) {
			// target distance and hp
			float m_distToTarget = Vector3.Distance(m_actor.Position, GetCurTargetPostion());
			// Offensive selection needs a hostile target; the distance uses the dragon-boss-aware
			// target position and is compared with the actor's attack radii.
			float m_targetHp = CUR_TARGET.GetHpPercent();
			float maxRange = m_actor.MAX_ATTACK_RADIUS;
			float minRange = m_actor.MIN_ATTACK_RADIUS;
			
			// Beyond MAX_ATTACK_RADIUS the AI tries to close in: Charge first, then PullClose.
			if (m_distToTarget > maxRange) {
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Charge)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[3]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.PullClose)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[6]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
			}
			// Inside MIN_ATTACK_RADIUS it tries Retreat, PushAway, then Control skills whose
			// cooldown is at most lowCDBound. The bound only gates whether Control is tried; the
			// pick is any usable Control skill in range.
			if (m_distToTarget < minRange) {
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Retreat)) {
					CurrentSkillId = ChooseFirstNearAvailableSkill(m_skills[4], m_distToTarget);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.PushAway)) {
					CurrentSkillId = ChooseFirstNearAvailableSkill(m_skills[5], m_distToTarget);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Control, 0, lowCDBound)) {
					CurrentSkillId = ChooseFirstNearAvailableSkill(m_skills[7], m_distToTarget);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
			}
			// Long-term debuffs are tried at any distance before HP-based choices.
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.LongTermDebuff)) {
				CurrentSkillId = ChooseFirstAvailableSkill(m_skills[10]);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = CUR_TARGET;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
			// A target below the danger alert draws Control, HealTempReduce, then DealDamage,
			// where a skill whose MinDistance to MaxDistance range holds the current distance is
			// preferred over any usable one.
			if (m_targetHp < inDangerAlertPercent) {
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Control)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[7]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.HealTempReduce)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[12]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.DealDamage)) {
					int skillId = ChooseFirstAvailableSkillInRange(m_skills[1], m_distToTarget);
					if (skillId == Global.INVALID_SKILL_ID)
						skillId = ChooseFirstAvailableSkill(m_skills[1]);
					CurrentSkillId = skillId;
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
			}
			// A target below the heal alert draws short-cooldown Control and HealTempReduce, then
			// DamageTempEnhance.
			if (m_targetHp < healAlertPercent) {
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Control, 0, lowCDBound)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[7]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.HealTempReduce, 0, lowCDBound)) {
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[12]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
				if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.DamageTempEnhance)) {
					// enhance
					CurrentSkillId = ChooseFirstAvailableSkill(m_skills[13]);
					if (CurrentSkillId != Global.INVALID_SKILL_ID)
					{
						CurrentSkillTarget = CUR_TARGET;
						return AiConditionData.ConditionResultType.CheckSkillTrue;
					}
				}
			}
				
			// The default attack runs only if some DealDamage skill has a cooldown within
			// lowCDBound, but the random pick draws from every usable DealDamage skill.
			if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.DealDamage, 0, lowCDBound)) {
				// harm
				CurrentSkillId = ChooseRandomAvailableSkill(m_skills[1]);
				if (CurrentSkillId != Global.INVALID_SKILL_ID)
				{
					CurrentSkillTarget = CUR_TARGET;
					return AiConditionData.ConditionResultType.CheckSkillTrue;
				}
			}
		}
		return AiConditionData.ConditionResultType.CheckSkillFalse;
	}
	
	/// <summary>
	/// No cooldown filter: the 0 and 1000 bounds are ignored because detectcd is false.
	/// </summary>
	public bool CheckHasAvailableSkillViaStategy(SkillAiData.StategyType type) {
		return CheckHasAvailableSkillViaStategy(type, 0, 1000, false);
	}
	
	/// <summary>
	/// Cooldown-filtered form; both bounds are inclusive.
	/// </summary>
	public bool CheckHasAvailableSkillViaStategy(SkillAiData.StategyType type, float mincd, float maxcd) {
		return CheckHasAvailableSkillViaStategy(type, mincd, maxcd, true);
	}
		
	/// <summary>
	/// True as soon as one skill in the bucket passes. With detectcd set, a skill also needs a
	/// table row and a CDTime inside the bounds: Control with (0, 8) ignores a 12-second skill.
	/// </summary>
	public bool CheckHasAvailableSkillViaStategy(SkillAiData.StategyType type, float mincd, float maxcd, bool detectcd) {
		bool hasAvailable = false;
		if (m_skills[(int) type] != null && m_skills[(int) type].Count > 0) {
			for (int i = 0; i < m_skills[(int) type].Count; i++) {
				int skillId = m_skills[(int) type][i].GetSkillId();
				if (!detectcd) {
					if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
						hasAvailable = true;
						break;
					}
				}
				else {
					Tab_Skill skillTable = TableManager.GetSkillByID(skillId);
					if (skillTable != null) {
						float checkcd = skillTable.CDTime;
						if (checkcd >= mincd && checkcd <= maxcd && m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
							hasAvailable = true;
							break;
						}
					}
				}
			}
		}
		return hasAvailable;
	}
	
	/// <summary>
	/// Highest-priority bucket, first usable skill in descending cooldown order.
	/// </summary>
	public int ChooseFirstAvailableHighestPrioritySkill() {
		return ChooseFirstAvailableSkill(m_skills[23]);
	}
	
	/// <summary>
	/// Returns the first usable skill in bucket order, which is the longest cooldown.
	/// </summary>
	int ChooseFirstAvailableSkill(List<Skill> skills) {
		if (skills != null) {
			for (int i = 0; i < skills.Count; i++) {
				int skillId = skills[i].GetSkillId();
				if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
					return skillId;
				}
			}
		}
		return Global.INVALID_SKILL_ID;
	}
	
	/// <summary>
	/// Only the upper distance limit applies here: distance 6 passes a skill with MaxDistance 6.
	/// Skills without AI data are skipped.
	/// </summary>
	int ChooseFirstNearAvailableSkill(List<Skill> skills, float distance){
		if (skills != null) {
			for (int i = 0; i < skills.Count; i++) {
				int skillId = skills[i].GetSkillId();
				Tab_AIData aiDataTable = TableManager.GetAIDataByID(TableManager.GetSkillByID(skillId).AIData);
				if (aiDataTable != null) {
					if (distance <= aiDataTable.MaxDistance && m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
						return skillId;
					}
				}
			}
		}
		return Global.INVALID_SKILL_ID;
	}
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so each usable skill is equally likely.
	/// </summary>
	int ChooseRandomAvailableSkill(List<Skill> skills) {
		List<int> availableSkills = new List<int>();
		if (skills != null) {
			for (int i = 0; i < skills.Count; i++) {
				int skillId = skills[i].GetSkillId();
				if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
					availableSkills.Add(skillId);
				}
			}
		}
		if (availableSkills.Count > 0) {
			return availableSkills[Random.Range(0, availableSkills.Count)];
		}
		return Global.INVALID_SKILL_ID;
	}
	
	/// <summary>
	/// Scans from the end, returning the usable skill with the shortest cooldown.
	/// </summary>
	int ChooseLastAvailableSkill(List<Skill> skills) {
		if (skills != null) {
			for (int i = skills.Count - 1; i >= 0; i--) {
				int skillId = skills[i].GetSkillId();
				if (m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
					return skillId;
				}
			}
		}
		return Global.INVALID_SKILL_ID;
	}
	
	/// <summary>
	/// Distance must lie within MinDistance and MaxDistance inclusive; skills without table or AI
	/// rows are skipped.
	/// </summary>
	int ChooseFirstAvailableSkillInRange(List<Skill> skills, float distance) {
		if (skills != null) {
			for (int i = 0; i < skills.Count; i++) {
				int skillId = skills[i].GetSkillId();
				Tab_Skill skillTable = TableManager.GetSkillByID(skillId);
				if (skillTable != null) {
					Tab_AIData aiDataTable = TableManager.GetAIDataByID(skillTable.AIData);
					if (aiDataTable != null
					    && distance >= aiDataTable.MinDistance && distance <= aiDataTable.MaxDistance
					    && m_actor.m_SkillManager.CanUseSkill(skillId) == SkillManager.UseSkillResult.SKILL_USE_OK) {
						return skillId;
					}
				}
			}
		}
		return Global.INVALID_SKILL_ID;
	}
	#endregion
	
	#region active checks
	/// <summary>
	/// Any actor whose tag differs from this actor's counts as an enemy, looked for in the watch
	/// list, then the threat list, then the target and focus.
	/// </summary>
	public AiConditionData.ConditionResultType CheckEnemyExist() {
		// check existing enemies
		for (int i = 0; i < m_watchActors.Count; i++) {
			if (m_watchActors[i].gameObject.tag != m_actor.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckEnemyExistTrue;
			}
		}
		for (int i = 0; i < m_threatActors.Count; i++) {
			if (m_threatActors[i].gameObject.tag != m_actor.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckEnemyExistTrue;
			}
		}
		// all watch and threat actors may not contain the current target and the focus,
		// so need to check if there's any enemy we can target
		if (CUR_TARGET != null && m_actor.gameObject.tag != CUR_TARGET.gameObject.tag) {
			return AiConditionData.ConditionResultType.CheckEnemyExistTrue;
		}
		if (CUR_FOCUS != null && m_actor.gameObject.tag != CUR_FOCUS.gameObject.tag) {
			return AiConditionData.ConditionResultType.CheckEnemyExistTrue;
		}
		return AiConditionData.ConditionResultType.CheckEnemyExistFalse;
	}
	
	/// <summary>
	/// Classifies the target by tag: different means enemy, same means friendly.
	/// </summary>
	public AiConditionData.ConditionResultType CheckTargetExist() {
		if (CUR_TARGET != null) {
			if (m_actor.gameObject.tag != CUR_TARGET.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckTargetExistEnemy;
			}
			else if (m_actor.gameObject.tag == CUR_TARGET.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckTargetExistFriendly;
			}
		}
		return AiConditionData.ConditionResultType.CheckTargetExistNone;
	}
	
	/// <summary>
	/// Focus uses the target's enemy and friendly result values, and its own None value only when
	/// there is no focus.
	/// </summary>
	public AiConditionData.ConditionResultType CheckFocusExist() {
		if (CUR_FOCUS != null) {
			if (m_actor.gameObject.tag != CUR_FOCUS.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckTargetExistEnemy;
			}
			else if (m_actor.gameObject.tag == CUR_FOCUS.gameObject.tag) {
				return AiConditionData.ConditionResultType.CheckTargetExistFriendly;
			}
		}
		return AiConditionData.ConditionResultType.CheckFocusExistNone;
	}
	
	#endregion
	
	
	
	#region others
	public AiConditionData.ConditionResultType CheckHasAllyToHeal() {
		// check if has heal skill
		if (CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.Heal)) {
			// trun backwardly to select allies with highest heal skill
			int healSkillId = Global.INVALID_SKILL_ID;
			// Takes the last Ally-target heal skill, the shortest cooldown; bucket availability
			// was only checked as a whole by the call above.
			for (int j = m_skills[2].Count - 1; j >= 0; j--) {
				if (m_skillTargets[2][j] == SkillAiData.SkillAvailableTarget.Ally) {
					healSkillId = m_skills[2][j].GetSkillId();
					break;
				}
			}
			if (healSkillId != Global.INVALID_SKILL_ID) {
				// The first watched same-tag actor below full HP becomes the heal target.
				for (int i = 0; i < m_watchActors.Count; i++) {
					// if ally and hp < 1
					if (m_watchActors[i].gameObject.tag == m_actor.gameObject.tag && m_watchActors[i].GetHpPercent() < 1) {
						CurrentSkillId = healSkillId;
						CurrentSkillTarget = m_watchActors[i];
						return AiConditionData.ConditionResultType.CheckHasAllyToHealTrue;
					}
				}
			}
			
			// no other ally to heal, heal self
			if (m_actor.GetHpPercent() < 1)
			{
				// Self-heal fallback when no watched ally qualifies, using the shortest-cooldown
				// usable heal.
				CurrentSkillId = ChooseLastAvailableSkill(m_skills[2]);
				CurrentSkillTarget = m_actor;
				return AiConditionData.ConditionResultType.CheckHasAllyToHealTrue;
			}
		}
		return AiConditionData.ConditionResultType.CheckHasAllyToHealFalse;
	}	
	
	/// <summary>
	/// Requires a home position and leave detection. Being farther from home than UNWATCH_RADIUS
	/// (compared squared) is "far": with radius 15, 16 units away is true.
	/// </summary>
	public AiConditionData.ConditionResultType CheckFarAwayFromHomePosition() {
		if (m_homePosition != Global.InvalidPosition && m_detectUnwatchRadius) {
			if ((m_homePosition - m_actor.Position).sqrMagnitude > m_actor.UNWATCH_RADIUS * m_actor.UNWATCH_RADIUS) {
				// the distance for stopping the returning should be defined by the module that calls the method
				// outside should also check if CUR_TARGET is out of watch list, set to null if true
				return AiConditionData.ConditionResultType.CheckFarFromHomeTrue;
			}
		}
		return AiConditionData.ConditionResultType.CheckFarFromHomeFalse;
	}
	
	/*
	 * TargetType: 0 - Target, 
	               1 - Focus
	 */
	
	public AiConditionData.ConditionResultType CheckDistanceFromTarget(float distmin, float distmax, AiConditionData.TargetType type) {
		// TargetType.Target picks CUR_TARGET; any other value picks CUR_FOCUS.
		Actor m_chosenTarget = null;
		if (type == AiConditionData.TargetType.Target) {
			m_chosenTarget = CUR_TARGET;
		}
		else {
			m_chosenTarget = CUR_FOCUS;
		}
		
		if (m_chosenTarget == null) {
			return AiConditionData.ConditionResultType.CheckDistanceNoTarget;
		}
		
		Vector3 my_pos = GetCurTargetPostion();
		Vector3 script_pos = m_actor.Position;
		Vector3 target_pos = GetInputTargetPostion(m_chosenTarget);
		// Distance between this actor and the chosen actor, squared to avoid a square root and
		// compared with squared bounds.
		float distance = (script_pos - target_pos).sqrMagnitude;
		
		// With distmin 2 and distmax 5, distance 1.5 is near, 3 fits, exactly 5 fits and 6 is far.
		if (distance < distmin * distmin) {
			return AiConditionData.ConditionResultType.CheckDistanceNear;
		}
		else if (distance <= distmax * distmax) {
			return AiConditionData.ConditionResultType.CheckDistanceFit;
		}
		else {
			return AiConditionData.ConditionResultType.CheckDistanceFar;
		}
	}
	
	// Externally called functions
	public void SetWatchFriendly(bool watch) {
		m_watchFriendlyTargets = watch;
	}
	
	public void SetWatchOpponent(bool watch) {
		m_watchOpponentTargets = watch;
	}

	/// <summary>
	/// Toggles the ActorEnter scan; the event itself must also be enabled through SetEnableEvent.
	/// </summary>
	public void SwitchWatch(bool detect) {
		m_detectWatchRadius = detect;
	}

	public void SwitchUnwatch(bool detect) {
		m_detectUnwatchRadius = detect;
	}
	
	public void SetUpdateThreatList(bool isupdate) {
		m_isUpdateThreatList = isupdate;
	}
	
	/// <summary>
	/// Arms the TimeOver countdown; a value of 0 or less leaves it idle.
	/// </summary>
	public void SetTimer(float time) {
		m_timer = time;
	}
	
	/// <summary>
	/// Resetting the timer makes the next enter or leave pass scan immediately.
	/// </summary>
	public void ClearWatchActors() {
		m_watchActors.Clear();
		m_watchTimer = 0;
	}
	
	#endregion


	#region Add new function for AI command skill - 2013/05/28

    /// <summary>
    /// FIFO of indices into m_commandSkill, parallel to m_skillTimerList, which holds each entry's
    /// remaining seconds.
    /// </summary>
    private List<int> m_useCommandSkillList = new List<int>();
    private List<float> m_skillTimerList = new List<float>();

    /// <summary>
    /// Stores the pending index in the CommandSkill slot, where UseSkillAnimationOver consumes it;
    /// the index must be valid because the history line reads m_commandSkill at it.
    /// </summary>
    public void UseCommandSkill(int index)
    {
        m_events[(int)AIEvent.CommandSkill] = index;
		commandSkillHistory.Add("UseCommandSkill: " + m_commandSkill[index].GetSkillId());
    }
    
    // for command skill
    public void PushCommandSkill(int index)
    {
        // Each queued command gets the spawner's CommandSkillTimer as its timeout.
        m_actor.canHideIndicator = true;
       
        m_useCommandSkillList.Add(index);
        m_skillTimerList.Add(Spawner.Active.CommandSkillTimer);
        commandSkillHistory.Add("Push Command Skill: " + m_commandSkill[index].GetSkillId() + ", time: " + Spawner.Active.CommandSkillTimer);
    }
    
    // for command skill - AISkill CheckCommandSkill
    public int GetCommandSkill()
    {
        // Peeks at the queue head without removing it.
        if (m_useCommandSkillList.Count > 0) {
            return m_commandSkill[m_useCommandSkillList[0]].GetSkillId();
        }
        return Global.INVALID_SKILL_ID;
    }
    
    /// <summary>
    /// Pops only when the head's skill id matches, returning that id; any other id leaves the queue
    /// unchanged and returns INVALID_SKILL_ID.
    /// </summary>
    public int PopCommandSkill(int skillId) {
        if (m_useCommandSkillList.Count > 0 && m_commandSkill[m_useCommandSkillList[0]].GetSkillId() == skillId) {
            if (m_commandSkill.Count > 0) {
                int index = m_useCommandSkillList[0];
                int removeSkillId = m_commandSkill[index].GetSkillId();
                m_useCommandSkillList.RemoveAt(0);
                m_skillTimerList.RemoveAt(0);
                return removeSkillId;
            }
            else {
                Debug.Log("commandskill count");
            }
        }
        return Global.INVALID_SKILL_ID;
    }
    
    /// <summary>
    /// All timers count down and clamp at 0, but only the head is popped, at most one per call.
    /// Timers [0.05, 2] with dt 0.1 become [0, 1.9] and the head is popped.
    /// </summary>
    public void UpdateCommandSkillTimer() {
        for(int i = 0; i < m_skillTimerList.Count; i++) {
            m_skillTimerList[i] -= Time.deltaTime;
            if (m_skillTimerList[i] <= 0)
				m_skillTimerList[i] = 0;
        }
        
        if (m_skillTimerList.Count > 0 && m_skillTimerList[0] <= 0) {
            PopCommandSkill(m_commandSkill[m_useCommandSkillList[0]].GetSkillId());
        }
    }
	#endregion

	#region Behaviours

	#region Lazy Initialization
	
	/// <summary>
	/// Raised by Init and ChangeState and consumed by AiUpdate, which runs the pending
	/// BehaviourInit.
	/// </summary>
	bool m_needInit = false;
	
	#endregion
	
	#region Arguments for behaviour switches
	
	float m_lastTime = 0;
	bool m_isEnd = false;
	bool m_isMoveCompleted = false;
	MovementManager.Movement movement = MovementManager.Movement.None;
	
	/// <summary>
	/// Returns shared behaviour scratch fields to their defaults. The handlers this manager
	/// registered on its own actor's event manager are removed by owner identity, one event type at
	/// a time.
	/// </summary>
	private void ResetBehaviours() {
		LastTime = 0;
		IsEnded = false;
		MoveCompleted = false;
		movement = MovementManager.Movement.None;
		
		Bm1State = AiBattleMove1.State.Init;
		Bm2State = AiBattleMove2.State.Init;
		Bm3State = AiBattleMove3.State.Init;
		Bm4State = AiBattleMove4.State.Init;
		
		ActionLastTime = 0;
		ControlEnterTime = 0;
		ControlEnterCount = 0;
		ControlIsStanding = false;
		MarchEnd = false;
		MoveEnded = false;
		RotateEnded = false;
		StayTimer = 0;
		Base = null;
		DetectTimer = 0;
		MarchState = AiMarch.State.Init;
		SkillOverId = Global.INVALID_SKILL_ID;
		MoveStarted = false;
		RotateStarted = false;
		CastStarted = false;
		HasAdjustDirection = false;
		DistanceCheckCounter = 0;
		CommandSkillId = Global.INVALID_SKILL_ID;
		HasAutoAttack = false;

		UseSkillEnemyEnterActor = null;
		
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillOver, this);
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillStop, this);
		
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Movement_Completed, this);
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Movement_Interrupted, this);

		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Animation_PlayNext, this);
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Animation_Over, this);
	}
	
	public float LastTime {
		get {
			return m_lastTime;
		}
		
		set {
			m_lastTime = value;
		}
	}
	
	public bool IsEnded {
		get {
			return m_isEnd;
		}
		
		set {
			m_isEnd = value;
		}
	}
	
	public bool MoveCompleted {
		get {
			return m_isMoveCompleted;
		}
		
		set {
			m_isMoveCompleted = value;
		}
	}
	
	public MovementManager.Movement LastMovement {
		get {
			return movement;
		}
		
		set {
			movement = value;
		}
	}
	
	/// <summary>
	/// Ends the behaviour only for skills that have an AI data row; the skill table row must exist,
	/// because its AIData is read directly.
	/// </summary>
	public void SkillReady(int id) {
		Tab_AIData aiData = TableManager.GetAIDataByID(TableManager.GetSkillByID(id).AIData);
		
		if (aiData != null) {
			IsEnded = true;
		}
	}
	
	/// <summary>
	/// The payload must be a boxed int; it is unboxed and then converted to the Movement enum.
	/// </summary>
	public void TriggerMoveCompleted(object param) {
		LastMovement = (MovementManager.Movement) (int) param;
		MoveCompleted = true;
	}
	
	#endregion
	
	#region Move & March Handling
	
	float m_actionLastTime = 0;
	
	public float ActionLastTime {
		get {
			return m_actionLastTime;
		}
		
		set {
			m_actionLastTime = value;
		}
	}
	
	float m_controlEnterTime = 0;
	
	public float ControlEnterTime {
		get {
			return m_controlEnterTime;
		}
		
		set {
			m_controlEnterTime = value;
		}
	}
	
	int m_controlEnterCount = 0;
	
	public int ControlEnterCount {
		get {
			return m_controlEnterCount;
		}
		
		set {
			m_controlEnterCount = value;
		}
	}
	
	bool m_controlIsStanding = false;
	
	public bool ControlIsStanding {
		get {
			return m_controlIsStanding;
		}
		
		set {
			m_controlIsStanding = value;
		}
	}
	
	/// <summary>
	/// Only a payload of 1 ends the behaviour.
	/// </summary>
	public void StandOver(object param) {
		if ((int) param == 1) {
			IsEnded = true;
		}
	}
	
	bool m_marchEnd = false;
	
	public bool MarchEnd {
		get {
			return m_marchEnd;
		}
		
		set {
			m_marchEnd = value;
		}
	}
	
	bool m_isMoveEnded = false;
	
	public bool MoveEnded {
		get {
			return m_isMoveEnded;
		}
		
		set {
			m_isMoveEnded = value;
		}
	}
	
	bool m_isRotateEnded = false;
	
	public bool RotateEnded {
		get {
			return m_isRotateEnded;
		}
		
		set {
			m_isRotateEnded = value;
		}
	}
	
	float m_stayTimer = 0;
	
	public float StayTimer {
		get {
			return m_stayTimer;
		}
		
		set {
			m_stayTimer = value;
		}
	}
	
	Actor m_base = null;
	
	public Actor Base {
		get {
			return m_base;
		}
		
		set {
			m_base = value;
		}
	}
	
	float m_detectTimer = 0;
	
	public float DetectTimer {
		get {
			return m_detectTimer;
		}
		
		set {
			m_detectTimer = value;
		}
	}
	
	int m_skillOverId = Global.INVALID_SKILL_ID;
	
	public int SkillOverId {
		get {
			return m_skillOverId;
		}
		
		set {
			m_skillOverId = value;
		}
	}
	
	/// <summary>
	/// Records which skill finished so march logic can compare it with the one it cast.
	/// </summary>
	public void MarchSkillOver(object param) {
		SkillOverId = (int) param;
	}
	
	/// <summary>
	/// Progress of the march behaviour, returned to Init by ResetBehaviours.
	/// </summary>
	public AiMarch.State MarchState = AiMarch.State.Init;
	
	#endregion
	
	#region Move & Cast Handling
	
	/// <summary>
	/// Progress of each battle-move behaviour, reset together with the other scratch fields.
	/// </summary>
	public AiBattleMove1.State Bm1State = AiBattleMove1.State.Init;
	public AiBattleMove2.State Bm2State = AiBattleMove2.State.Init;
	public AiBattleMove3.State Bm3State = AiBattleMove3.State.Init;
	public AiBattleMove4.State Bm4State = AiBattleMove4.State.Init;
	
	bool m_isMoveStarted = false;
	
	public bool MoveStarted {
		get {
			return m_isMoveStarted;
		}
		
		set {
			m_isMoveStarted = value;
		}
	}
	
	bool m_isRotateStarted = false;
	
	public bool RotateStarted {
		get {
			return m_isRotateStarted;
		}
		
		set {
			m_isRotateStarted = value;
		}
	}
	
	bool m_isCastStarted = false;
	
	public bool CastStarted {
		get {
			return m_isCastStarted;
		}
		
		set {
			m_isCastStarted = value;
		}
	}
	
	bool m_hasAdjustDirection = false;
	
	public bool HasAdjustDirection {
		get {
			return m_hasAdjustDirection;
		}
		
		set {
			m_hasAdjustDirection = value;
		}
	}
	
	int m_distanceCheckCounter = 0;
	
	public int DistanceCheckCounter {
		get {
			return m_distanceCheckCounter;
		}
		
		set {
			m_distanceCheckCounter = value;
		}
	}
	
	int m_commandSkillId = Global.INVALID_SKILL_ID;
	
	public int CommandSkillId {
		get {
			return m_commandSkillId;
		}
		set {
			m_commandSkillId = value;
		}
	}
	
	/// <summary>
	/// Handles SkillOver and SkillStop on this actor. It pops the command queue head if the
	/// finished id matches, then unsubscribes itself, so each subscription fires once.
	/// </summary>
	public void CommandSkillOver(object param) {
		IsEnded = true;
		CastStarted = false;
		PopCommandSkill((int) param);
		m_actor.m_eventManager.SkillOver -= CommandSkillOver;
		m_actor.m_eventManager.SkillStop -= CommandSkillOver;
	}
	
	bool m_hasAutoAttack = false;

	public bool HasAutoAttack {
		get {
			return m_hasAutoAttack;
		}

		set {
			m_hasAutoAttack = value;
		}
	}

	/// <summary>
	/// Handler for skill end; marks the behaviour ended and the cast as no longer in progress.
	/// </summary>
	public void UseSkillOver(object param)
	{
		IsEnded = true;
		CastStarted = false;
	}

	/// <summary>
	/// Consumes a pending CommandSkill event (the slot becomes -1), queues it with its timeout and
	/// ends the current behaviour. An actor still in its skill state is returned to its main state.
	/// </summary>
	public void UseSkillAnimationOver()
	{
		// The initial -1 is overwritten by the out parameter; after the call it holds the boxed
		// command index.
		object skillid = -1;
		if (HasEvent(AIEvent.CommandSkill, out skillid))
		{
			PushCommandSkill((int) skillid);
			IsEnded = true;
			if (m_actor.ActorState == Actor.Actor_State.SKILL)
			{
				m_actor.EnterMainState();
			}
		}
	}

	public Actor UseSkillEnemyEnterActor;

	/// <summary>
	/// Stores the actor reported by the collision event; ResetBehaviours clears it.
	/// </summary>
	public void EnemyEnterCollisionEvent(Actor actor) {
		UseSkillEnemyEnterActor = actor;
	}

	#endregion
	
	#endregion

	/// <summary>
	/// Result of a state's update: Normal continues, End triggers StateEnd and Interrupted triggers
	/// StateInterrupted in AiUpdate.
	/// </summary>
	public enum StateExecutionResult {
		State_Normal, State_End, State_Interrupted
	}
}
