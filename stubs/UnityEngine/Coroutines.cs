// Part of the stand-in of the Unity engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// What a coroutine can yield to wait on.
	public class YieldInstruction
	{
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits on.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;

		internal Coroutine()
		{
		}
	}

	// Resumes the coroutine once this many seconds of scaled time have gone by.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	// Resumes the coroutine at the end of the frame, after LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Resumes the coroutine after the next FixedUpdate.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A level load in progress (Application.LoadLevelAsync); it completes on the next frame, or, while
	// allowSceneActivation is false, stops at 0.9 progress.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		internal string m_LevelName;
		internal int m_LevelIndex;
		internal bool m_Additive;

		internal AsyncOperation()
		{
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		public bool allowSceneActivation { get; set; } = true;
	}
}
