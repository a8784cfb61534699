// Part of the replacement of NGUI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on the camera that sees the UI. The stand-in takes no input, so it sends no events; it keeps the
/// values the code sets and reads.
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
	}

	/// <summary>
	/// One pointer: whether letting it go still counts as a click.
	/// </summary>
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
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

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>
	/// Whether the mouse is over a UI collider: never, as the stand-in has no mouse.
	/// </summary>
	public static bool IsInNguiArea { get { return false; } }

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
}
