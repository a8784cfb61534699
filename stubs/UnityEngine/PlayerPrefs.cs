// Part of the stand-in of the Unity engine.
using System.Collections.Generic;

namespace UnityEngine
{
	// Saved settings, kept in memory for the run. A key holds one int or string; asking for the other kind
	// gives the default.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			s_Values[key] = value;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return s_Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			s_Values.Clear();
		}
	}
}
