// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Base of the tweens: moves a factor from 0 to 1 over duration seconds (real time, so a paused game
/// still tweens) and hands each step to OnUpdate. A Once tween stops at the end and calls onFinished.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Style
	{
		Once,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Style style = Style.Once;
	/// <summary>
	/// Shapes the factor when set; null means linear.
	/// </summary>
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public OnFinished onFinished;

	bool mStarted = false;
	float mTime = 0f;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mSign = 1f;

	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mSign; } }

	protected void Update()
	{
		float delta = UpdateRealTimeDelta();
		mTime += delta;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = mTime + delay;
		}
		if (mTime < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.PingPong)
		{
			// Bounces at either end and runs back the other way.
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.FloorToInt(mFactor));
				mSign = -mSign;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.FloorToInt(mFactor);
				mSign = -mSign;
			}
		}

		if (style == Style.Once && ((mSign > 0f && mFactor >= 1f) || (mSign < 0f && mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Stopped before the callback, so a callback that plays the tween again keeps it running.
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Applies the tween at the given factor (0 = from, 1 = to).
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	/// <summary>
	/// Plays on from the current factor, forward (towards "to") or in reverse.
	/// </summary>
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction, waiting out the delay again.
	/// </summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Starts a tween of type T on go (added if missing) from its start, once, over duration seconds.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
