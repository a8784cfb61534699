// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>Random numbers from one System.Random.</summary>
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		/// <summary>An int from min (inclusive) to max (exclusive); min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Random.Next(min, max);
		}

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + Unit() * (max - min);
		}

		/// <summary>A float from 0 to 1, both inclusive.</summary>
		public static float value { get { return Unit(); } }

		// 0 to 1, both ends included
		static float Unit() { return s_Random.Next(0, (1 << 24) + 1) / (float)(1 << 24); }

		/// <summary>A point inside the sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
