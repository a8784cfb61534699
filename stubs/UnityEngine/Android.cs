// Part of the stand-in of the Unity engine.
using System;

namespace UnityEngine
{
	// The device's Java side is not rebuilt: every call does nothing and answers the empty value of its type (an
	// empty string, 0, false; another such object for an AndroidJavaObject), and nothing ever calls back into the game.
	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject()
		{
		}

		static T Empty<T>()
		{
			if (typeof(T) == typeof(string))
			{
				return (T)(object)string.Empty;
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject();
			}
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Empty<T>();
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
