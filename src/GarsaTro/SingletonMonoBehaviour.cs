using System.Reflection;
using UnityEngine;

namespace GarsaTro
{
	/// <summary>
	/// Base of the bot tool's managers: one instance per type, reached through Instance. The first
	/// instance to wake registers itself and runs the subclass's AwakeSingleton once; a later one
	/// is destroyed.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance = null;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					// Awake of the new component registers it.
					new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}

		protected void Awake()
		{
			if (instance == null)
			{
				instance = this as T;
				MethodInfo awakeSingleton = GetType().GetMethod("AwakeSingleton", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (awakeSingleton != null)
				{
					awakeSingleton.Invoke(this, null);
				}
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}
		}
	}
}
