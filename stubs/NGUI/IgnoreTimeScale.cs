// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Base of the scripts that keep moving while Time.timeScale is 0: they measure frames in real time.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;
	bool mHasTime;

	// Time spent switched off does not count.
	void OnEnable()
	{
		mHasTime = false;
	}

	/// <summary>
	/// Real seconds since the previous call (0 on the first call).
	/// </summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mHasTime ? now - mLastTime : 0f;
		mLastTime = now;
		mHasTime = true;
		return delta < 0f ? 0f : delta;
	}
}
