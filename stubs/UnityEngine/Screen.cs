// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	// The player window; the stand-in draws nothing, so it keeps one fixed size.
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}
}
