// Part of the replacement of NGUI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on the camera that sees the UI: each frame it finds the collider under the mouse (on the layers of
/// eventReceiverMask) and sends it OnPress, OnDrag and OnClick as the left button goes down, moves and
/// comes up; genericEventHandler gets a copy of each. Touches are not read.
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
	}

	/// <summary>
	/// One pointer: whether letting it go still counts as a click, and what it pressed.
	/// </summary>
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
		public Vector2 pos;
		public GameObject pressed;
	}

	public LayerMask eventReceiverMask = -1;

	/// <summary>
	/// The last thing the pointer was found over.
	/// </summary>
	public static RaycastHit lastHit;
	/// <summary>
	/// The pointer of the event being sent: -1 for the left mouse button.
	/// </summary>
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	/// <summary>
	/// Also receives every event sent.
	/// </summary>
	public static GameObject genericEventHandler;

	static bool mOverUI = false;
	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>
	/// Whether the mouse is over a UI collider.
	/// </summary>
	public static bool IsInNguiArea { get { return mOverUI; } }

	/// <summary>
	/// The pointer of that id (-1 for the left mouse button), made when first asked for.
	/// </summary>
	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}

	void Update()
	{
		Camera cam = camera;
		if (cam == null) return;

		Vector3 mouse = Input.mousePosition;
		RaycastHit hit;
		GameObject over = null;
		if (Physics.Raycast(cam.ScreenPointToRay(mouse), out hit, cam.farClipPlane, eventReceiverMask))
		{
			lastHit = hit;
			over = hit.collider.gameObject;
		}
		mOverUI = over != null;

		MouseOrTouch touch = GetTouch(-1);
		Vector2 pos = new Vector2(mouse.x, mouse.y);
		Vector2 delta = pos - touch.pos;
		touch.pos = pos;
		currentTouchID = -1;
		currentTouch = touch;

		if (Input.GetMouseButtonDown(0))
		{
			touch.pressed = over;
			touch.clickNotification = ClickNotification.Always;
			Notify(over, "OnPress", true);
		}
		else if (Input.GetMouseButton(0))
		{
			if (delta != Vector2.zero) Notify(touch.pressed, "OnDrag", delta);
		}
		if (Input.GetMouseButtonUp(0))
		{
			GameObject pressed = touch.pressed;
			touch.pressed = null;
			Notify(pressed, "OnPress", false);
			if (pressed != null && pressed == over && touch.clickNotification != ClickNotification.None)
			{
				Notify(pressed, "OnClick", null);
			}
		}

		currentTouch = null;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go)
		{
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
