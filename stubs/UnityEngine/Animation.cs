// Part of the stand-in of the Unity engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A named animation: its length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>The playing state of one clip on an Animation. Time runs from Play with the engine clock
	/// (Time.time) times speed; a clip played once stops when its length (if known) has passed.</summary>
	public class AnimationState
	{
		public readonly AnimationClip clip;
		public string name;
		public WrapMode wrapMode;
		readonly Animation m_Owner;

		bool m_Enabled;
		float m_Speed = 1f;
		float m_BaseTime;
		float m_BaseClock;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
		}

		public float length { get { return clip != null ? clip.length : 0f; } }

		// the wrap mode in force: the state's own, else its Animation's, else once
		WrapMode Wrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				return m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : WrapMode.Once;
			}
		}

		// ends a once-played clip whose length has passed
		void Update()
		{
			if (!m_Enabled || Wrap != WrapMode.Once || length <= 0f) return;
			if (RawTime >= length)
			{
				m_Enabled = false;
				m_BaseTime = 0f;
			}
		}

		float RawTime { get { return m_Enabled ? m_BaseTime + (Time.time - m_BaseClock) * m_Speed : m_BaseTime; } }

		/// <summary>Whether the state is playing.</summary>
		public bool enabled
		{
			get
			{
				Update();
				return m_Enabled;
			}
			set
			{
				Update();
				if (value == m_Enabled) return;
				m_BaseTime = RawTime;
				m_BaseClock = Time.time;
				m_Enabled = value;
			}
		}

		public float time
		{
			get
			{
				Update();
				return RawTime;
			}
			set
			{
				m_BaseTime = value;
				m_BaseClock = Time.time;
			}
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Update();
				m_BaseTime = RawTime;
				m_BaseClock = Time.time;
				m_Speed = value;
			}
		}
	}

	/// <summary>Plays named clips: Play marks a state playing (and stops the others), Stop ends it.
	/// Nothing is posed, as the stand-in draws nothing.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		/// <summary>How clips whose state has no wrap mode of its own behave past their end.</summary>
		public WrapMode wrapMode;

		/// <summary>The state of the clip of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		/// <summary>Adds the clip under that name, as the art carries its clips.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		/// <summary>Plays the clip of that name from its start (unless it plays already) and stops the others.
		/// False when there is no such clip.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState other in m_States)
			{
				if (other != state) StopState(other);
			}
			if (!state.enabled)
			{
				state.time = 0f;
				state.enabled = true;
			}
			return true;
		}

		/// <summary>Plays the default clip; no default clip is set on the stand-in, so nothing plays.</summary>
		public bool Play()
		{
			return false;
		}

		/// <summary>Plays the clip; the stand-in does not blend, so this is Play.</summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States) StopState(state);
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool isPlaying
		{
			get { return m_States.Exists(s => s.enabled); }
		}

		/// <summary>Poses the object at the states' times; the stand-in has no poses.</summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}
	}
}
