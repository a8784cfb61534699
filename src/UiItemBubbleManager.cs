/*
 * Shows floating text bubbles over game objects and moves each one through appear, idle and
 * disappear animations until it is destroyed. CreateItemBubble loads the bubble prefab, fills and
 * sizes it, and adds it to a shared static list. A caller must run Update every frame to advance
 * each bubble's state and destroy finished ones. A bubble whose target is destroyed or inactive is
 * removed at once, with no fade. DestroyAll clears everything immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UiItemBubbleManager {
	#region


	/// <summary>
	/// Shared registry of live bubbles; state is 1 while appearing, 2 while idling and 3 while the
	/// disappear animation plays.
	/// </summary>
	private static List<ItemBubble> ItemBubbleList = new List<ItemBubble>();

	private static string AniAppear = "ItemBubble_Appear";
	private static string AniDisappear = "ItemBubble_Disappear";
	private static string AniIdle = "ItemBubble_Idle";
	#endregion

	/// <summary>
	/// If the target already has a bubble, that bubble starts fading and no new one is created, so
	/// a second call for the same target only hides the first.
	/// </summary>
	public static void CreateItemBubble (GameObject item, string msg, bool needParent, bool needHideOther, Vector3 fixPos) {

		//其實只有換備用船之類的時候會有需要換Target的時候 但還是實作parent的用法
		//所以還是先檢查有沒有相同Target的物件
		//如果已經存在相同Target, 那就讓該物件淡出
		if (IsHaveSameTarget (item)) {
			return;
		}

		GameObject itemBubble = (GameObject)GameObject.Instantiate (Resources.Load ("SlgRes/SlgResMode/UI_RES/UI_ItemBubble"));

		//不在Root上實體化 但是要設成他的child
		if (needParent) {

			itemBubble.transform.parent = item.transform;
			itemBubble.transform.localPosition = Vector3.zero;

		} else {

			// Without a parent the bubble is placed once in world space at the target plus fixPos
			// and does not follow the target afterwards.
			itemBubble.transform.position = item.transform.position + fixPos;
		}

		UILabel label = itemBubble.GetComponent<WalnutUiStructure>().GetObj<UILabel>("label");
		UISprite background = itemBubble.GetComponent<WalnutUiStructure>().GetObj<UISprite>("background");
		GameObject disAni = itemBubble.GetComponent<WalnutUiStructure> ().GetObj<GameObject> ("disAni");
		GameObject ani = itemBubble.GetComponent<WalnutUiStructure>().GetObj<GameObject>("ani");

		label.text = msg;
		int lineWidth = DataTables.GameConst.UIBubble_Width;
		// Measures the text unwrapped first and wraps only if the scaled width exceeds the limit;
		// e.g. width 10 at scale 20 gives 200, so with a limit of 160 the label wraps at 160 and
		// is measured again.
		label.lineWidth = 0;
		Vector2 size = label.relativeSize;
		if (size.x * label.transform.localScale.x > lineWidth) {
			label.lineWidth = lineWidth;
			size = label.relativeSize;
		}
		// The background gets 28 units of padding on each axis around the scaled text size.
		background.transform.localScale = new Vector3 (size.x * label.transform.localScale.x + 28f, size.y * label.transform.localScale.y + 28f, 1f);


		ItemBubble itemBuuble = new ItemBubble();
		itemBuuble.target = item;
		itemBuuble.go = itemBubble;
		itemBuuble.ani = ani;
		itemBuuble.disAni = disAni;
		itemBuuble.state = 1;

		ani.animation.Play(AniAppear);

		//是否要讓其他的物件淡出
		if (needHideOther) {

			// This runs before the new bubble is added to the list, so only the older bubbles
			// fade.
			PlayAllAniDisappear();
		}

		ItemBubbleList.Add (itemBuuble);
	}

	/// <summary>
	/// Returns on the first match and starts that bubble's disappear animation as a side effect.
	/// </summary>
	public static bool IsHaveSameTarget (GameObject item) {

		for (int i = 0; i < ItemBubbleList.Count; ++i) {

			ItemBubble itemBubble = ItemBubbleList [i];
			if (itemBubble != null) {
				if (itemBubble.target == item) {
					PlayAniDisappear (itemBubble);
					return true;
				}
			}
		}


		return false;
	}

	public static void PlayAniDisappear (ItemBubble itemBuuble) {

		if (itemBuuble != null) {

			itemBuuble.disAni.animation.Play(AniDisappear);
			itemBuuble.state = 3;
		}
	}

	/// <summary>
	/// Destroys bubbles without playing their disappear animation.
	/// </summary>
	public static void DestroyAll () {
		for (int i = 0; i < ItemBubbleList.Count; ++i) {

			ItemBubble itemBubble = ItemBubbleList [i];
			if (itemBubble != null) {

				GameObject.Destroy (itemBubble.go);
			}
		}
		ItemBubbleList.Clear ();
	}

	public static void PlayAllAniDisappear () {
		for (int i = 0; i < ItemBubbleList.Count; ++i) {

			ItemBubble itemBubble = ItemBubbleList [i];
			if (itemBubble != null) {
				PlayAniDisappear (itemBubble);	
			}
		}
	}

	/// <summary>
	/// Removing an entry inside this loop shifts the later entries down by one index.
	/// </summary>
	public static void Update () {
		for (int i = 0; i < ItemBubbleList.Count; ++i) {

			ItemBubble itemBubble = ItemBubbleList [i];
			if (itemBubble != null) {

				if (itemBubble.target == null || !itemBubble.target.activeInHierarchy) {

					GameObject.Destroy (itemBubble.go);
					ItemBubbleList.Remove (itemBubble);
				} else {
					
					switch (itemBubble.state) {

						case 1:
							
							if (!itemBubble.ani.animation.isPlaying) {
                                itemBubble.ani.animation.Play(AniIdle);
								itemBubble.time = 0;
								itemBubble.state++;
							}
							break;

						case 2:

							itemBubble.time += Time.deltaTime;
							// The idle phase lasts just over two seconds of accumulated frame time
							// before the fade starts.
							if (itemBubble.time > 2f) {
								PlayAniDisappear (itemBubble);
							}
							break;

						case 3:

							if (!itemBubble.disAni.animation.isPlaying) {

								GameObject.Destroy (itemBubble.go);
								ItemBubbleList.Remove (itemBubble);
							}
							break;
					}
				}
			}
		}
	}
}
