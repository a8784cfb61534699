// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum ThreadPriority
	{
		BelowNormal = 1,
		High = 4
	}

	// The running player: always the Linux player, never an editor, web player or phone.
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static string dataPath
		{
			get { return EngineLoop.DataFolder; }
		}

		public static string persistentDataPath
		{
			get { return EngineLoop.PersistentFolder; }
		}

		public static bool runInBackground { get; set; }

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		public static string loadedLevelName
		{
			get { return EngineLoop.s_LoadedLevelName; }
		}

		public static int loadedLevel
		{
			get { return EngineLoop.s_LoadedLevel; }
		}

		public static bool isLoadingLevel
		{
			get { return EngineLoop.IsLoadingLevel; }
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.LoadLevel(name, EngineLoop.LevelIndex(name), false);
		}

		public static void LoadLevel(int index)
		{
			string name = EngineLoop.LevelName(index);
			if (name != null)
				EngineLoop.LoadLevel(name, index, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return EngineLoop.LoadLevelAsync(name, EngineLoop.LevelIndex(name), false);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			string name = EngineLoop.LevelName(index);
			return name == null ? null : EngineLoop.LoadLevelAsync(name, index, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return EngineLoop.LoadLevelAsync(name, EngineLoop.LevelIndex(name), true);
		}

		// The stand-in has no browser: nothing is opened.
		public static void OpenURL(string url)
		{
		}

		public static void Quit()
		{
			EngineLoop.Quit();
		}

		// The stand-in runs on after Quit anyway, so there is no quit to cancel.
		public static void CancelQuit()
		{
		}
	}
}
