// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A particle effect: the values the code sets and reads, and its timing on the engine clock.
	/// Nothing is drawn. It emits from Play until Stop, or, when not looping, for one round of emission; the
	/// particles already out live on for startLifetime unless cleared.</summary>
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool enableEmission = true;

		// seconds one round of emission lasts
		const float Duration = 5f;

		bool m_Playing;
		bool m_Paused;
		float m_Time;
		float m_Clock;
		float m_LastParticleDies = float.NegativeInfinity;

		/// <summary>Seconds into the effect.</summary>
		public float time
		{
			get { return m_Playing ? m_Time + (Time.time - m_Clock) : m_Time; }
		}

		public void Play()
		{
			if (!isPlaying)
			{
				if (!m_Paused) m_Time = 0f;
				m_Clock = Time.time;
			}
			m_Playing = true;
			m_Paused = false;
		}

		/// <summary>Plays; the stand-in keeps no child effects apart.</summary>
		public void Play(bool withChildren)
		{
			Play();
		}

		/// <summary>Stops emitting; the particles out live their lifetime.</summary>
		public void Stop()
		{
			if (isPlaying) m_LastParticleDies = Time.time + startLifetime;
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		/// <summary>Removes the particles that are out.</summary>
		public void Clear(bool withChildren)
		{
			m_LastParticleDies = float.NegativeInfinity;
		}

		/// <summary>Moves the effect to t seconds from its start and leaves it paused there.</summary>
		public void Simulate(float t)
		{
			m_Playing = false;
			m_Paused = true;
			m_Time = t;
		}

		/// <summary>Whether it emits.</summary>
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !loop && time >= Duration)
				{
					m_LastParticleDies = m_Clock - m_Time + Duration + startLifetime;
					m_Playing = false;
					m_Time = 0f;
				}
				return m_Playing;
			}
		}

		public bool isStopped { get { return !isPlaying && !m_Paused; } }

		/// <summary>Whether it emits, is paused, or has particles out.</summary>
		public bool IsAlive()
		{
			return isPlaying || m_Paused || Time.time < m_LastParticleDies;
		}
	}
}
