// Part of the stand-in of the Unity engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
		A = 97, C = 99, D = 100, I = 105, J = 106, K = 107, L = 108, O = 111, S = 115, W = 119, X = 120, Z = 122,
		F2 = 283, F3 = 284, F6 = 287, F7 = 288, F12 = 293
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
		public TouchPhase phase { get; }
	}

	// Input of a player with a mouse and no keyboard or touch screen: the mouse clicks that a run or a test queues
	// (QueueClick) are pressed, each at its screen point for one frame and released the next, one after another;
	// nothing else is ever pressed or touched.
	public static class Input
	{
		static readonly Queue<Vector3> s_Clicks = new Queue<Vector3>();
		static Vector3 s_MousePosition;
		static bool s_Down;
		static bool s_Up;

		public static void QueueClick(Vector3 screenPoint)
		{
			s_Clicks.Enqueue(screenPoint);
		}

		// At the start of each frame: a pressed button comes up, or else the next queued click presses it.
		internal static void NextFrame()
		{
			s_Up = s_Down;
			s_Down = !s_Up && s_Clicks.Count > 0;
			if (s_Down)
				s_MousePosition = s_Clicks.Dequeue();
		}

		internal static void Reset()
		{
			s_Clicks.Clear();
			s_MousePosition = Vector3.zero;
			s_Down = s_Up = false;
		}

		public static bool anyKey
		{
			get { return s_Down; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Down;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Up;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
