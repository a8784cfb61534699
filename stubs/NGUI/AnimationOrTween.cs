// Part of the replacement of NGUI.

namespace AnimationOrTween
{
	/// <summary>
	/// Which way an animation or tween is played.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}

	/// <summary>
	/// What ActiveAnimation.Play does when the animated object is inactive.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
	}

	/// <summary>
	/// After which direction of play ActiveAnimation deactivates the animated object.
	/// The values match Direction, so a finished play disables when they are equal.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
