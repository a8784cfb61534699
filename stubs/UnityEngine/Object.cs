// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	// Base of everything the engine keeps: a name, an id, and a life that ends at Destroy, after which the object
	// compares equal to null.
	public class Object
	{
		static int s_NextId;

		internal int m_InstanceId = ++s_NextId;
		internal string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_Dying;

		// An object made without its constructor (a copy) gets its own id here.
		internal void AssignNewId()
		{
			m_InstanceId = ++s_NextId;
			m_Destroyed = false;
			m_Dying = false;
		}

		public string name
		{
			// The name is still given after Destroy here, unlike Unity, which throws a
			// MissingReferenceException when the name of a destroyed object is read.
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName(string value)
		{
			m_Name = value;
		}

		public int GetInstanceID()
		{
			return m_InstanceId;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(o, null) && other != null)
				return false;
			return CompareBaseObjects(this, o);
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_Destroyed;
		}

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool aAlive = IsAlive(a);
			bool bAlive = IsAlive(b);
			if (!aAlive && !bAlive)
				return ReferenceEquals(a, b) || ReferenceEquals(a, null) || ReferenceEquals(b, null);
			if (aAlive != bAlive)
				return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b)
		{
			return CompareBaseObjects(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !CompareBaseObjects(a, b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			EngineLoop.Destroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			EngineLoop.Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go == null)
				return;
			go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}
}
