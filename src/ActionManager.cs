/*
 * Plays named actions on the mesh object taken from the actor or assigned directly. Each action is
 * a sequence of legacy Animation clips with a speed for each clip. Every Play, CrossFade and
 * PlayQueued variant goes through PlayBase, which either starts the first clip at once or adds an
 * entry to a pending queue. PlayNext moves through the sequence and PlayOver ends or repeats it;
 * PlayOver then starts the next queued entry through PlayFromQueue. A clip's speed is its own
 * speed times the speed given at play time times a scale for the action's type, which Suspend,
 * Resume and the speed setters change.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActionData
{
	/// <summary>
	/// Each value is also an index into the four-entry m_SpeedScale array: Normal 0, Hurt 1, Skill
	/// 2, ShowTime 3.
	/// </summary>
	public enum Type{
		Normal = 0,
		Hurt = 1,
		Skill,
		ShowTime,
	}
	public string Name = "Action";
	public List<string> animationSequence = new List<string>();
	public List<float> animationSequenceSpeed = new List<float>();
	public Type type = Type.Normal;
	/// <summary>
	/// PlayBase overwrites this on each immediate start, setting it true only when that play used
	/// WrapMode.Loop; PlayOver reads it to choose between restarting the sequence and counting down
	/// PlayActionCount.
	/// </summary>
	public bool IsLoop = false;
	public bool IsShowUiFlag = false;
}

public class ActionManager : MonoBehaviour {
	public delegate void ActionStartEvent(string animationName);
	/// <summary>
	/// Called with the action name after PlayBase starts an action at once; it is not called for
	/// entries that are only queued.
	/// </summary>
	public ActionStartEvent actionStartEvent;

	[HideInInspector]
	public Actor m_actor;
	[HideInInspector]
	public GameObject m_meshObject;
	/// <summary>
	/// Index into ActionList of the action being played, or -1 when there is none; m_currentAnimIdx
	/// is the position within that action's animationSequence.
	/// </summary>
	private int m_currentActionIdx = -1;
	private int m_currentAnimIdx = -1;
	public List<ActionData> ActionList = new List<ActionData>();
    /// <summary>
    /// Entries wait here until the end of a PlayOver call hands the first one to PlayFromQueue.
    /// </summary>
    private List<ActionItem> m_actionQueue = new List<ActionItem>();
	public bool IsShowUiFlag = false;
	public bool IsShowNormalAction = false;
	public bool IsShowSkillAction = false;
	public bool IsShowHurtAction = false;
	public bool IsShowShowTimeAction = false;
	public float LoopActionLastTime = 0;
	/// <summary>
	/// Repetitions left for a non-looping action; PlayOver decrements it and finishes the action
	/// once it reaches zero.
	/// </summary>
	public int PlayActionCount = 1;

	public AnimationAndBindViewer aniBindViewer;
	/// <summary>
	/// Receives finishEventFunction by SendMessage once, either when the action ends in PlayOver or
	/// when PlayBase starts another action first; the reference is cleared after sending.
	/// </summary>
	public GameObject finishEventObject;

	public event System.Action<string> ActionOverEvent;

	bool m_isSuspended = false;
	public bool m_isPlaying = false;
    /// <summary>
    /// True only while an action is flagged as playing and its name matches exactly; Stop, Reset
    /// and PlayOver's final count-down clear m_isPlaying.
    /// </summary>
    public bool IsPlaying(string str)
    {
        if (m_isPlaying && CurrentActionName.Equals(str))
            return true;

        return false;
    }
    public string CurrentActionName
    {
        get {
            if (m_currentActionIdx < 0 || m_currentActionIdx >= ActionList.Count)
                return string.Empty;

            return ActionList[m_currentActionIdx].Name;
        }
    }

    public string CurrentClipName
    {
        get
        {
            if (m_currentActionIdx < 0 || m_currentAnimIdx < 0)
                return string.Empty;

            return ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx];
        }
    }

    public int CurrentClipIndex()
    {
        return m_currentAnimIdx;
    }

    void Start() {
		AssignMesh ();
		if (ActionList.Count <= 0) {
			Debug.LogError("Error! Miss ActionList data "+gameObject.name);
		}
	}

	void OnDisable() {
        Reset();
	}

	/// <summary>
	/// Returns to the idle state: no current action, base speed 1, not suspended, empty queue, and
	/// every per-type scale back to 1. OnDisable calls it, so disabling the object drops any queued
	/// actions.
	/// </summary>
	public void Reset() {
		AssignMesh();
		Stop();

		m_currentActionIdx = -1;
		m_currentAnimIdx = -1;
		m_speedBak = 1.0f;
		m_isSuspended = false;
		m_isPlaying = false;
		m_actionQueue.Clear();

		for(int i=0; i<m_SpeedScale.Length; i++)
			m_SpeedScale[i] = 1.0f;
	}

	/// <summary>
	/// Copies the actor's mesh only when none has been assigned, so a mesh set directly, as
	/// ActionManagerGuider does, is kept.
	/// </summary>
	void AssignMesh() {
		if (m_actor != null && m_meshObject == null) {
			if (m_actor.m_meshObject != null) {
				m_meshObject = m_actor.m_meshObject;
			}
		}
		
		if (m_meshObject == null) {
			Debug.LogError("Error! No mesh for: "+gameObject.name);
		}
	}

	void Update() {
	}

	/// <summary>
	/// Adds up each clip's length divided by its own speed. For example, a 1.0 s clip at speed 2
	/// and a 0.6 s clip at speed 1 give 0.5 + 0.6 = 1.1 s. Play-time speed and per-type scales are
	/// not included, and 0 is returned when no Animation is found or no action has that name.
	/// </summary>
	public float GetActionLength(string actionName)
	{
		float length = 0;
		
		Animation ani = m_meshObject.animation;
		if(ani == null){
			ani = m_meshObject.GetComponentInChildren<Animation>();
			if(ani == null){
				return length;
			}
		}
		
		for( int i = 0; i < ActionList.Count ; ++ i )
		{
			if( ActionList[i].Name.Equals(actionName) )
			{
				// calculate the whole length of this action clip
				for( int j = 0 ; j < ActionList[i].animationSequence.Count ; ++ j )
				{
					length += ani[ActionList[i].animationSequence[j]].length / ActionList[i].animationSequenceSpeed[j];
				}
				break;
			}
		}
		return length;
	}

    public bool PlayLoop(string actionName)
    {
        return PlayBase(actionName, false, false, WrapMode.Loop, 1, 1);
    }

    public bool PlayLoop(string actionName, float speed)
    {
        return PlayBase(actionName, false, false, WrapMode.Loop, speed, 1);
    }

	public bool Play(string actionName)
    {
        return PlayBase(actionName, false, false, WrapMode.Once, 1, 1);
    }

    public bool Play(string actionName, float speed)
    {
        return PlayBase(actionName, false, false, WrapMode.Once, speed, 1);
    }

    public bool Play(string actionName, float speed, int count)
	{
		return PlayBase(actionName, false, false, WrapMode.Once, speed, count);
    }

	public bool CrossFade(string actionName)
    {
        return PlayBase(actionName, true, false, WrapMode.ClampForever, 1, 1);
    }

	public bool CrossFadeLoop(string actionName)
    {
        return PlayBase(actionName, true, false, WrapMode.Loop, 1, 1);
    }

	public bool CrossFadeLoop(string actionName, float speed)
    {
        return PlayBase(actionName, true, false, WrapMode.Loop, speed, 1);
    }

    public bool PlayQueued(string actionName)
    {
        return PlayBase(actionName, false, true, WrapMode.Once, 1, 1);
    }

    public bool PlayQueuedCount(string actionName, int count)
    {
        return PlayBase(actionName, false, true, WrapMode.Once, 1, count);
    }

    public bool PlayQueuedLoop(string actionName)
    {
        return PlayBase(actionName, false, true, WrapMode.Loop, 1, 1);
    }

    public bool Play(string actionName, bool isQueued, WrapMode wrapmode, bool isCrossFade)
    {
        return PlayBase(actionName, isCrossFade, isQueued, wrapmode, 1, 1);
    }

    private bool PlayBase(string actionName, bool isCrossFade, bool isQueued, WrapMode wrapmode, float speed, int playCount)
    {
        return PlayBase(actionName, isCrossFade, isQueued, wrapmode, speed, playCount, true);
    }

    public bool PlayViaActiveAnimation(string actionName)
    {
        return PlayBase(actionName, false, false, WrapMode.Once, 1, 1, false, true);
    }

    /// <summary>
    /// Looks up the action by name and either starts it at once or adds it to m_actionQueue. While
    /// PlayOver is running (playOverFlag non-empty), calls with isClearQueue true are always
    /// deferred. A deferred non-queued call first empties the queue and sets playQueuedFlag, so it
    /// becomes the next action PlayOver starts. PlayFromQueue and PlayViaActiveAnimation pass
    /// isClearQueue false, so they start even inside PlayOver and leave the rest of the queue
    /// alone.
    /// </summary>
    private bool PlayBase(string actionName, bool isCrossFade, bool isQueued, WrapMode wrapmode, float speed, int playCount, bool isClearQueue, bool useActiveAnimation = false)
    {
        bool ret = false;
        LoopActionLastTime = 0;
        for (int i = 0; i < ActionList.Count; i++)
        {
            if (ActionList[i].Name.Equals(actionName))
            {
                if (!string.IsNullOrEmpty(playOverFlag) && isClearQueue)
                {
                    if (!isQueued)
                    {
                        playQueuedFlag = true;
                        m_actionQueue.Clear();
                    }

                    ActionItem item = new ActionItem();
                    item.actionName = actionName;
                    item.isCrossFade = isCrossFade;
                    item.wrapmode = wrapmode;
                    item.speed = speed;
                    item.playCount = playCount;
                    m_actionQueue.Add(item);
                    ret = true;
                }
                else
                {
                    if (!isQueued)
                    {
                        // An immediate start goes back to the first clip and replaces both the
                        // repeat count and m_speedBak, the base speed that the speed setters and
                        // PlayNext reuse.
                        m_currentActionIdx = i;
                        m_currentAnimIdx = 0;
                        PlayActionCount = playCount;

                        //Start Speed
                        m_speedBak = speed;

                        if (ActionList[i].animationSequence.Count > m_currentAnimIdx)
                        {
                            Animation ani = m_meshObject.animation;
                            if (ani == null)
                            {
                                ani = m_meshObject.GetComponentInChildren<Animation>();
                                if (ani == null)
                                {
                                    return false;
                                }
                            }

                            ActionList[i].IsLoop = (wrapmode == WrapMode.Loop) ? true : false;

                            // The wrap mode is set on every clip in the sequence, not only the
                            // first, so clips started later by PlayNext loop or stop the same way;
                            // missing names are skipped here, but the first clip must exist.
                            for (int j = 0; j < ActionList[i].animationSequence.Count; j++)
                            {
                                if (ani[ActionList[i].animationSequence[j]] != null)
                                {
                                    ani[ActionList[i].animationSequence[j]].wrapMode = wrapmode;
                                }
                            }

                            if (ani[ActionList[i].animationSequence[m_currentAnimIdx]] == null)
                            {
                                Debug.LogWarning("Error! No animation name clip name in: " + gameObject.name + ", Animation State Name:" + ActionList[i].animationSequence[m_currentAnimIdx]);
                                return false;
                            }

                            // A pending finish notification belongs to the action being replaced,
                            // so it is sent before the new clip starts.
                            if (finishEventObject != null)
                            {
                                finishEventObject.SendMessage(finishEventFunction);
                                finishEventObject = null;
                            }

                            // For example, a clip speed of 1.2, a play speed of 0.5 and a Skill
                            // scale of 2 give 1.2 × 0.5 × 2 = 1.2.
                            ani[ActionList[i].animationSequence[m_currentAnimIdx]].speed =
                                    ActionList[i].animationSequenceSpeed[m_currentAnimIdx] * speed * m_SpeedScale[(int)ActionList[i].type];

                            if (isCrossFade)
                            {
                                ani.CrossFade(ActionList[i].animationSequence[m_currentAnimIdx]);
                            }
                            else
                            {
                                // Stop All animation first
                                ani.Stop();

                                // With ActiveAnimation, onFinished points at
                                // PlayOver(ActiveAnimation), so the end of this clip runs
                                // PlayOver.
                                if (useActiveAnimation)
                                {
                                    ActiveAnimation activeAnim = ActiveAnimation.Play(ani
                                        , ActionList[i].animationSequence[m_currentAnimIdx]
                                        , AnimationOrTween.Direction.Forward);
                                    activeAnim.onFinished = PlayOver;
                                }
                                else
                                {
                                    bool aniClip = ani.Play(ActionList[i].animationSequence[m_currentAnimIdx]);
                                }
                            }

                            // A direct play throws away entries queued earlier; PlayFromQueue
                            // passes false so the remaining entries stay queued.
                            if (isClearQueue)
                            {
                                m_actionQueue.Clear();
                            }
                           
                            m_isPlaying = true;
                            ret = true;

                            if(actionStartEvent!=null){
								actionStartEvent(CurrentActionName);
							}

                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        // Outside PlayOver the entry only waits; nothing starts it until a later
                        // PlayOver sets playQueuedFlag.
                        ActionItem item = new ActionItem();
                        item.actionName = actionName;
                        item.isCrossFade = isCrossFade;
                        item.wrapmode = wrapmode;
                        item.speed = speed;
                        item.playCount = playCount;
                        m_actionQueue.Add(item);
                        ret = true;
                    }
                }
            }
        }


        // ret only decides whether the error below is logged; it stays false when no action has
        // the name.
        if (ret == false)
        {
            Debug.LogError("Error! No action name or wrong animation clip name in: " + gameObject.name + ", ActionName:" + actionName);
        }

        return false;
    }

	/// <summary>
	/// SetCurrAnimationSpeed runs before m_isSuspended is set because it returns early while
	/// suspended; the 0.001 scale slows the current clips almost to a standstill rather than
	/// stopping them.
	/// </summary>
	public void Suspend() {
		if (!m_isSuspended) {
			SetCurrAnimationSpeed(0.001f);
			m_isSuspended = true;
		}
	}

	/// <summary>
	/// The flag is cleared first because RecoverCurrAnimationSpeed does nothing while suspended.
	/// </summary>
	public void Resume() {
		if (m_isSuspended) {
			m_isSuspended = false;
			RecoverCurrAnimationSpeed();
		}
	}

    /// <summary>
    /// Only resets the stored scale for the type; clip speeds already set stay as they are until
    /// the next PlayBase or speed update.
    /// </summary>
    public void ResumeSpecialSpeed(ActionData.Type type)
    {
        m_SpeedScale[(int)type] = 1;
    }

	/// <summary>
	/// Resets the current action's type scale to 1 and sets each of its clips to its own speed
	/// times m_speedBak. Does nothing while suspended or when no action is current.
	/// </summary>
	public void RecoverCurrAnimationSpeed() {
		if (m_isSuspended) {
			return;
		} else if(m_currentActionIdx < 0 || m_currentAnimIdx < 0) {
			return;
		}

		if (ActionList[m_currentActionIdx] != null) {
			ActionData.Type actionType = ActionList[m_currentActionIdx].type;
			m_SpeedScale[(int)actionType] = 1;
			
			Animation ani = m_meshObject.animation;
			for (int i = 0; i < ActionList[m_currentActionIdx].animationSequence.Count; i++) {
				ani[ActionList[m_currentActionIdx].animationSequence[i]].speed = 
					ActionList[m_currentActionIdx].animationSequenceSpeed[i] * m_speedBak;			
			}
		}
	}

	/// <summary>
	/// Calls RecoverCurrAnimationSpeed first, then stores the new scale for the current action's
	/// type. Each clip of that action then gets its own speed × m_speedBak × scale, e.g. 1.0 × 1.5
	/// × 0.001 during Suspend. The stored scale is also used by later PlayBase calls for any action
	/// of that type.
	/// </summary>
	public void SetCurrAnimationSpeed(float SpeedScale) {
		if (m_isSuspended) {
			return;
		} else if (m_currentActionIdx < 0 || m_currentAnimIdx < 0) {
			return;
		}

		if (ActionList[m_currentActionIdx] != null) {
			RecoverCurrAnimationSpeed();
			
			ActionData.Type actionType = ActionList[m_currentActionIdx].type;
			m_SpeedScale[(int)actionType] = SpeedScale;
			
			Animation ani = m_meshObject.animation;
			for (int i = 0; i < ActionList[m_currentActionIdx].animationSequence.Count; i++) {
				ani[ActionList[m_currentActionIdx].animationSequence[i]].speed = 
					ActionList[m_currentActionIdx].animationSequenceSpeed[i] * m_speedBak * m_SpeedScale[(int)actionType];			
			}
		}
	}

	/// <summary>
	/// Updates every action of the given type, whether playing or not, and skips clip names the
	/// Animation lacks; the m_speedBak of the last immediate play is used for all of them.
	/// </summary>
	public void SetAnimationSpeed(ActionData.Type type, float SpeedScale) {
		if (m_isSuspended) {
			return;
		}

		for (int i = 0; i < ActionList.Count; i++) {
			ActionData.Type actionType = ActionList[i].type;
			if (actionType != type) {
				continue;
			} else {
				m_SpeedScale[(int)type] = SpeedScale;
				
				Animation ani = m_meshObject.animation;
				for (int j = 0; j < ActionList[i].animationSequence.Count; j++) {
					if (ani[ActionList[i].animationSequence[j]] != null) {
						ani[ActionList[i].animationSequence[j]].speed = 
							ActionList[i].animationSequenceSpeed[j] * m_speedBak * SpeedScale;
					}
				}
			}
		}
	}

	/// <summary>
	/// Opposite of SetAnimationSpeed: puts the type's scale back to 1 and each clip back to its own
	/// speed × m_speedBak.
	/// </summary>
	public void RecoverAnimationSpeed(ActionData.Type type) {
		if (m_isSuspended) {
			return;
		}

		for (int i = 0; i < ActionList.Count; i++) {
			ActionData.Type actionType = ActionList[i].type;
			if (actionType != type) {
				continue;
			} else {
				m_SpeedScale[(int)type] = 1;
				
				Animation ani = m_meshObject.animation;
				for (int j = 0; j < ActionList[i].animationSequence.Count; j++) {
					if (ani[ActionList[i].animationSequence[j]] != null) {
						ani[ActionList[i].animationSequence[j]].speed = 
							ActionList[i].animationSequenceSpeed[j] * m_speedBak;
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves to the next clip of the current action and plays it from a stopped Animation at its
	/// own speed × m_speedBak. Returns false when the actor is waiting for auto-skill input, when
	/// no action is current, or when the last clip is already reached; with three clips, index 2
	/// gives false.
	/// </summary>
	public bool PlayNext() {
        if (m_actor != null && m_actor.IsAutoSkillWaitInput())
        {
            return false;
        }

		if (m_currentActionIdx < 0 || m_currentAnimIdx < 0) {
			return false;
		}

		if (ActionList[m_currentActionIdx] != null && 
			m_currentAnimIdx < (ActionList[m_currentActionIdx].animationSequence.Count - 1)) {
			m_currentAnimIdx ++;

			Animation ani = m_meshObject.animation;
			if (ani == null) {
				ani = m_meshObject.GetComponentInChildren<Animation>();
			}
			AnimationState aniState = ani[ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]];
			if (aniState != null) {
				ani[ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]].speed = 
					ActionList[m_currentActionIdx].animationSequenceSpeed[m_currentAnimIdx] * m_speedBak;
				
				ani.Stop();
				ani.Play(ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]);
			} else {
				// A missing clip state jumps to the last index and ends the action through
				// PlayOver; the method still returns true.
				m_currentAnimIdx = ActionList[m_currentActionIdx].animationSequence.Count - 1;
				PlayOver();
			}

			return true;
		}
		return false;
	}

    public void PlayOver(ActiveAnimation aa)
    {
        PlayOver();
    }

    /// <summary>
    /// Finishes one pass of the current action. playOverFlag holds the action name for the whole
    /// call, so any Play made by the listeners notified here is queued by PlayBase instead of
    /// starting in the middle of this method.
    /// </summary>
    public void PlayOver()
    {
        playOverFlag = CurrentActionName;

        if (m_currentActionIdx < 0 || m_currentAnimIdx < 0)
        {
            return;
        }

        if (ActionList[m_currentActionIdx] != null)
        {
            int beforeActionIdx = m_currentActionIdx;

            if (aniBindViewer != null)
            {
                aniBindViewer.ActionOver();
            }

            if (m_actor != null)
            {
                m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Section_Over, ActionList[beforeActionIdx].Name);
            }

            // Looping actions never count down or raise Action_Over; a single-clip sequence is
            // left to the clip's own Loop wrap mode, while a longer one restarts from its first
            // clip.
            if (ActionList[beforeActionIdx].IsLoop)
            {
                m_currentAnimIdx = 0;
                if (m_meshObject != null)
                {
                    Animation ani = m_meshObject.animation;
                    if (ani == null)
                    {
                        ani = m_meshObject.GetComponentInChildren<Animation>();
                    }
                    if (ActionList[beforeActionIdx].animationSequence.Count == 1)
                    {
                    }
                    else
                    {
                        ani.Stop();
                        ani[ActionList[beforeActionIdx].animationSequence[m_currentAnimIdx]].speed = ActionList[beforeActionIdx].animationSequenceSpeed[m_currentAnimIdx] * m_speedBak;
                        ani.Play(ActionList[beforeActionIdx].animationSequence[m_currentAnimIdx]);
                    }
                }
                else
                {
                    Debug.Log(string.Empty);
                }
            }
            else
            {
                // For example, Play(name, 1, 3) sets the count to 3: the first two passes restart
                // clip 0 and the third ends the action.
                PlayActionCount--;
                if (PlayActionCount <= 0)
                {
                    string oldActionName = CurrentActionName;
                    m_isPlaying = false;
                    // Setting playQueuedFlag makes the end of this method start the next queued
                    // entry, if there is one.
                    playQueuedFlag = true;

                    if (ActionOverEvent != null)
                    {
                        ActionOverEvent(oldActionName);
                    }

                    if (m_actor != null)
                    {
                        m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Over, oldActionName);
                    }

                    if (finishEventObject != null)
                    {
                        finishEventObject.SendMessage(finishEventFunction);
                        finishEventObject = null;
                    }
                }

                else
                {
                    m_currentAnimIdx = 0;
                    Animation ani = m_meshObject.animation;
                    if (ani == null)
                    {
                        ani = m_meshObject.GetComponentInChildren<Animation>();
                    }
                    ani.Stop();
                    ani.Play(ActionList[beforeActionIdx].animationSequence[m_currentAnimIdx]);
                }
            }
        }
        // Once the flag is cleared, Play calls start at once again; playQueuedFlag is reset before
        // PlayFromQueue so one PlayOver starts at most one queued entry.
        playOverFlag = string.Empty;
        if (playQueuedFlag)
        {
            playQueuedFlag = false;
            PlayFromQueue();
        }
    }

    /// <summary>
    /// Leaves no current action, so CurrentActionName is empty and the speed setters do nothing;
    /// the queue is not cleared.
    /// </summary>
    public void Stop()
    {
		m_currentAnimIdx = 0;
		m_currentActionIdx = -1;
        if (m_meshObject && m_meshObject.animation)
            m_meshObject.animation.Stop();
        m_isPlaying = false;
    }

	public void StopUIActorAnimation()
	{
		Stop();
	}

    private void PlayFromQueue()
    {
        if (m_actionQueue.Count > 0)
        {
            ActionItem item = m_actionQueue[0];
            // The head item is removed before PlayBase runs, so a play started from it sees
            // the queue without it.
            m_actionQueue.RemoveAt(0);//remove first element
            // isQueued false with isClearQueue false makes the entry start at once and keeps the
            // remaining entries waiting.
            PlayBase(item.actionName, item.isCrossFade, false, item.wrapmode, item.speed, item.playCount, false);
        }
    }

	/// <summary>
	/// True when the position is at or past the last clip, e.g. index 2 of three clips; false when
	/// no action is current.
	/// </summary>
	public bool IsEndAniClip()
	{
		if (m_currentActionIdx >= 0 && m_currentActionIdx < ActionList.Count && ActionList[m_currentActionIdx] != null) {
			if (m_currentAnimIdx >= (ActionList[m_currentActionIdx].animationSequence.Count - 1)) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
    /// <summary>
    /// Set when an action finishes or when a play is deferred during PlayOver; the end of PlayOver
    /// uses it up to start the first queued entry.
    /// </summary>
    private bool playQueuedFlag = false;
    /// <summary>
    /// Non-empty only while PlayOver runs; PlayBase reads it to defer plays.
    /// </summary>
    private string playOverFlag = string.Empty;

	/// <summary>
	/// A deferred PlayBase call, holding the arguments PlayFromQueue needs to start it later.
	/// </summary>
	private class ActionItem
	{
		public string actionName = string.Empty;
		public bool isCrossFade = false;
		public WrapMode wrapmode = WrapMode.Once;
		public float speed = 1;
		public int playCount = 1;
	}

	/// <summary>
	/// Play-time speed from the last immediate PlayBase, applied again by the speed setters,
	/// PlayNext and looping restarts.
	/// </summary>
	private float m_speedBak = 1;
	/// <summary>
	/// Scale for each type, indexed by ActionData.Type; 1 means unscaled, and Reset sets every
	/// entry back to 1.
	/// </summary>
	private float[] m_SpeedScale = new float[4]{1,1,1,1};

    public string finishEventFunction = string.Empty;
}
