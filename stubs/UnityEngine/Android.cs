// Part of the stand-in of the Unity engine.
using System;

namespace UnityEngine
{
	// Java classes exist only on Android, which the stand-in never is: every use throws.
	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject()
		{
		}

		internal static Exception OnlyOnAndroid()
		{
			return new NotSupportedException("AndroidJavaObject and AndroidJavaClass work only on Android");
		}

		public void Call(string methodName, params object[] args)
		{
			throw OnlyOnAndroid();
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw OnlyOnAndroid();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			throw OnlyOnAndroid();
		}

		public void CallStatic(string methodName, params object[] args)
		{
			throw OnlyOnAndroid();
		}

		public T GetStatic<T>(string fieldName)
		{
			throw OnlyOnAndroid();
		}

		public void Dispose()
		{
			throw OnlyOnAndroid();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw OnlyOnAndroid();
		}
	}
}
