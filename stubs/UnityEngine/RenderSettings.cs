// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>How fog thickens with distance.</summary>
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3,
	}

	/// <summary>The scene's fog settings.</summary>
	public static class RenderSettings
	{
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}
}
