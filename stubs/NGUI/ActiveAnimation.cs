// Part of the replacement of NGUI.
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Plays one clip of an Animation and reports when it is done: onFinished, then callWhenFinished sent
/// to eventReceiver, then (if asked) the object is deactivated. A play is done when the clip's state
/// stops or runs past its end (a clip of unknown length is done on the next frame).
/// </summary>
public class ActiveAnimation : IgnoreTimeScale
{
	public delegate void OnFinished(ActiveAnimation anim);

	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;
	/// <summary>
	/// When true the clip runs on real time, so it plays on while the game is paused.
	/// </summary>
	public bool ignoreTimeScale = true;

	Animation mAnim;
	string mClip;
	Direction mLastDirection = Direction.Forward;
	DisableCondition mDisableCondition = DisableCondition.DoNotDisable;
	bool mPlaying;
	bool mNotify;
	float mTime;

	/// <summary>
	/// Whether the last play has not finished yet.
	/// </summary>
	public bool isPlaying { get { return mPlaying; } }

	// The state of the named clip played (an Animation has no default clip here).
	AnimationState FindState()
	{
		if (mAnim == null || string.IsNullOrEmpty(mClip)) return null;
		return mAnim[mClip];
	}

	void Play(string clipName, Direction playDirection)
	{
		mClip = clipName;
		mLastDirection = playDirection;
		AnimationState state = FindState();
		if (state != null)
		{
			float sign = playDirection == Direction.Reverse ? -1f : 1f;
			if (!state.enabled) mAnim.Play(state.name);
			state.speed = Mathf.Abs(state.speed) * sign;
			if (sign > 0f && state.time >= state.length) state.time = 0f;
			else if (sign < 0f && state.time <= 0f) state.time = state.length;
			mTime = state.time;
		}
		mPlaying = true;
		mNotify = true;
		UpdateRealTimeDelta();
		enabled = true;
	}

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		if (!mPlaying)
		{
			enabled = false;
			return;
		}

		AnimationState state = FindState();
		bool done = true;
		if (state != null)
		{
			if (ignoreTimeScale && state.enabled)
			{
				// Driven on real time rather than the game clock.
				mTime += delta * state.speed;
				state.time = mTime;
			}
			float t = state.time;
			done = state.speed >= 0f ? (!state.enabled || t >= state.length) : t <= 0f;
		}
		if (!done) return;

		mPlaying = false;
		enabled = false;
		if (state != null)
		{
			mAnim.Sample();
			state.enabled = false;
		}

		if (mNotify)
		{
			mNotify = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			if (mDisableCondition != DisableCondition.DoNotDisable && (int)mDisableCondition == (int)mLastDirection && !mPlaying)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}

	/// <summary>
	/// Rewinds the clip being played to its start (its end when playing in reverse); it plays on.
	/// </summary>
	public void Reset()
	{
		AnimationState state = FindState();
		if (state == null) return;
		state.time = state.speed < 0f ? state.length : 0f;
		mTime = state.time;
	}

	/// <summary>
	/// Stops this play and puts the clip back at its start, without the finish callbacks.
	/// </summary>
	public void Recover()
	{
		Stop();
		Recover(mAnim, mClip);
	}

	/// <summary>
	/// Stops this play and puts the clip at its end, without the finish callbacks.
	/// </summary>
	public void Finish()
	{
		Stop();
		Finish(mAnim, mClip);
	}

	void Stop()
	{
		mPlaying = false;
		mNotify = false;
		enabled = false;
	}

	/// <summary>
	/// Stops every clip of anim at its start.
	/// </summary>
	public static void Recover(Animation anim)
	{
		Recover(anim, null);
	}

	/// <summary>
	/// Stops the named clip of anim (every clip when null) at its start.
	/// </summary>
	public static void Recover(Animation anim, string clipName)
	{
		SnapTo(anim, clipName, false);
	}

	/// <summary>
	/// Stops every clip of anim at its end.
	/// </summary>
	public static void Finish(Animation anim)
	{
		Finish(anim, null);
	}

	/// <summary>
	/// Stops the named clip of anim (every clip when null) at its end.
	/// </summary>
	public static void Finish(Animation anim, string clipName)
	{
		SnapTo(anim, clipName, true);
	}

	static void SnapTo(Animation anim, string clipName, bool end)
	{
		if (anim == null) return;
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa != null && aa.mAnim == anim && (string.IsNullOrEmpty(clipName) || clipName == aa.mClip)) aa.Stop();

		foreach (AnimationState state in anim)
		{
			if (!string.IsNullOrEmpty(clipName) && state.name != clipName) continue;
			state.time = end ? state.length : 0f;
			anim.Sample();
			state.enabled = false;
		}
	}

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		return Play(anim, null, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
	}

	public static ActiveAnimation Play(Animation anim, string clipName)
	{
		return Play(anim, clipName, Direction.Forward, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
	}

	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
	{
		return Play(anim, clipName, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
	}

	/// <summary>
	/// Plays clipName (the default clip when null) of anim and returns the ActiveAnimation that watches it,
	/// or null when the object is inactive and enableBeforePlay does not switch it on. The finish
	/// callbacks of an earlier play on the same object are dropped.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition)
	{
		if (!anim.gameObject.activeInHierarchy)
		{
			if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
			NGUITools.SetActive(anim.gameObject, true);
		}

		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.mDisableCondition = disableCondition;
		aa.onFinished = null;
		aa.eventReceiver = null;
		aa.callWhenFinished = null;
		aa.Play(clipName, playDirection);
		return aa;
	}
}
