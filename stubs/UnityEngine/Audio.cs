// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A sound (its length is not known).</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>Plays a clip: the values the code sets, and whether it is playing. Nothing is heard. A clip
	/// plays from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public int priority = 128;
		public bool playOnAwake = true;

		bool m_Playing;
		float m_StartedAt;

		public void Play()
		{
			m_Playing = clip != null;
			m_StartedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		float Elapsed { get { return Time.realtimeSinceStartup - m_StartedAt; } }

		/// <summary>Seconds into the clip while playing, else 0.</summary>
		public float time
		{
			get { return isPlaying ? Elapsed : 0f; }
		}
	}

	/// <summary>The listener's master volume.</summary>
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
