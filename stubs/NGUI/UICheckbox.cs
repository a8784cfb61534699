// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A checkbox: isChecked, shown by the alpha of checkSprite. A change calls onStateChange and sends
/// functionName (with the new state) to eventReceiver, with UICheckbox.current set to the box meanwhile.
/// Until Start, isChecked is startsChecked; Start reports it.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	/// <summary>
	/// The box whose change is being reported.
	/// </summary>
	public static UICheckbox current;

	public UISprite checkSprite;
	public bool startsChecked = true;
	public bool optionCanBeNone = false;
	/// <summary>
	/// Shows the check mark at once rather than fading it.
	/// </summary>
	public bool instantTween = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	/// <summary>
	/// Marks the boxes of the army list.
	/// </summary>
	public bool IsArmyUiCheckBox = false;

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted)
			{
				startsChecked = value;
				return;
			}
			Set(value);
		}
	}

	// The starting state is reported like any change, so its listeners learn it.
	void Start()
	{
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
		ShowCheck(true);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (state == mChecked) return;

		mChecked = state;
		ShowCheck(instantTween);

		UICheckbox previous = current;
		current = this;
		if (onStateChange != null) onStateChange(mChecked);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
	}

	void ShowCheck(bool instant)
	{
		if (checkSprite == null) return;
		float alpha = mChecked ? 1f : 0f;
		if (instant)
		{
			Color c = checkSprite.color;
			c.a = alpha;
			checkSprite.color = c;
		}
		else
		{
			NGUITweenAlpha tween = UITweener.Begin<NGUITweenAlpha>(checkSprite.gameObject, 0.15f);
			tween.from = tween.alpha;
			tween.to = alpha;
		}
	}
}
