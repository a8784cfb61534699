/*
 * Shows a timed speech bubble above a character's head, using a random string id from one of three
 * groups (chat, battle, barrack), each with its own chance and cooldown. Bubble_Base checks the
 * group's cooldown and chance, ShowBubble attaches a new bubble to the head node, and Invoke
 * schedules HideBubble after the duration. HideBubble plays the disappear animation, and
 * RemoveBubble destroys the bubble when that animation finishes. currentBubble is the one tracked
 * bubble, and Update re-places it against the main camera each frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpeechBubble : MonoBehaviour
{
	[System.Serializable]
	public class ChatGroup
	{
		public float rate;
		public float interval = 10.0f;
		/// <summary>
		/// Set to Time.time when a bubble is triggered, and used as the start of the cooldown.
		/// </summary>
		[HideInInspector] public float lastChatTime = 0.0f;
		public List<int> languages = new List<int> ();
	}

	public ChatGroup chat;
	public ChatGroup battle;
	public ChatGroup barrack;

	public GameObject bubblePrefab;
	GameObject currentBubble;

	void Start ()
	{
		currentBubble = null;
	}

	public void Bubble_Chat (float duration)
	{
		Bubble_Base (chat, duration);
	}

	public void Bubble_Battle (float duration)
	{
		Bubble_Base (battle, duration);
	}

	public void Bubble_Barrack (float duration)
	{
		Bubble_Base (barrack, duration);
	}

	public string GetBattleLanguage()
	{
		if (battle.languages.Count > 0) 
			return Global.GetString (battle.languages [Random.Range (0, battle.languages.Count)]);
		return string.Empty;

	}

	void Bubble_Base (ChatGroup chatGroup, float duration)
	{
		// Example: lastChatTime 5, interval 10, duration 3 means no bubble before time 18; after
		// that, rate 0.3 passes about 30% of calls.
		if (chatGroup.lastChatTime + chatGroup.interval + duration < Time.time && 
		    chatGroup.rate > Random.value) {
			// The cooldown restarts here even when languages is empty and no bubble appears.
			chatGroup.lastChatTime = Time.time;
			if (chatGroup.languages.Count > 0) {
				ShowBubble (Global.GetString(chatGroup.languages [Random.Range (0, chatGroup.languages.Count)]));
				Invoke ("HideBubble", duration);
			}
		}		
	}

	void ShowBubble (string message)
	{
		// Hiding first keeps a single tracked bubble and cancels its pending hide timer.
		HideBubble ();
		currentBubble = (GameObject)Instantiate (bubblePrefab);
		AnimationAndBindViewer animationAndBindViewer = transform.GetComponentInChildren<AnimationAndBindViewer> ();
		List<GameObject> headList = animationAndBindViewer.GetNodeListByName (Global.NodeHeadName);

		currentBubble.transform.parent = headList [0].transform;
		currentBubble.transform.localPosition = Vector3.zero;
		currentBubble.SetActive (true);

		UILabel label = currentBubble.GetComponent <WalnutUiStructure> ().GetObj<UILabel> ("label");

		label.text = message;

		UIExploreControl.UpdateUIBubble (currentBubble, Camera.main);
		GameObject arrow = currentBubble.transform.FindChild ("Child/Arrow").gameObject;
		arrow.SetActive (false);
	}

	void HideBubble ()
	{
		if (currentBubble != null) {
			CancelInvoke ();
			// currentBubble is cleared at once, so a new bubble can start while the old one fades
			// out.
			ActiveAnimation animation = ActiveAnimation.Play (currentBubble.transform.FindChild ("Child").animation, "Bubble_Disappear", AnimationOrTween.Direction.Forward);

			animation.onFinished = RemoveBubble;

			currentBubble = null;
		}
	}

	void RemoveBubble (ActiveAnimation anim)
	{
		// The animation runs on the "Child" object, so its parent is the bubble's root instance.
		Destroy (anim.transform.parent.gameObject);
	}

	void Update ()
	{
		if (currentBubble) {
			UIExploreControl.UpdateUIBubble (currentBubble, Camera.main);
		}
	}
}
