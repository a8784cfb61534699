// Part of the stand-in of the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Object.Instantiate: a copy of a GameObject tree with new components whose saved fields are copied, the
	// references into the copied tree pointing at the copies. Game classes follow the saving rules (public or
	// SerializeField fields of savable types); the engine's own holders are copied whole.
	internal static class Cloner
	{
		const int MaxDepth = 10;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject;
			if (src == null && original is Component)
				src = ((Component)original).m_GameObject;
			if (src != null)
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				GameObject clone = CloneTree(src, map, pairs);
				clone.m_Name = src.m_Name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyFields(p.Key, p.Value, map, 0);
				if (place)
				{
					clone.m_Transform.localPosition = position;
					clone.m_Transform.localRotation = rotation;
				}
				if (clone.activeInHierarchy)
					EngineLoop.HierarchyActiveChanged(clone, true);
				return (Object)map[original];
			}
			Type type = original.GetType();
			Object copy = type.Assembly == s_Engine
				? (Object)RuntimeHelpers.GetUninitializedObject(type)
				: (Object)Activator.CreateInstance(type, true);
			copy.AssignNewId();
			map[original] = copy;
			CopyFields(original, copy, map, 0);
			copy.m_Name = original.m_Name + "(Clone)";
			if (copy is ScriptableObject)
			{
				EngineLoop.CallMagic(copy, "Awake");
				EngineLoop.CallMagic(copy, "OnEnable");
			}
			return copy;
		}

		// New objects and components for the whole tree, linked as the original; no Awake yet.
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.m_Name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.m_Transform.localPosition = src.m_Transform.localPosition;
			dst.m_Transform.localRotation = src.m_Transform.localRotation;
			dst.m_Transform.localScale = src.m_Transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				if (c is Behaviour)
					((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				if (n is MonoBehaviour)
					EngineLoop.RegisterBehaviour((MonoBehaviour)n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.m_Transform.m_Children)
				if (!child.m_GameObject.m_Destroyed)
					CloneTree(child.m_GameObject, map, pairs).m_Transform.LinkParent(dst.m_Transform);
			return dst;
		}

		static bool IsBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); !IsBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && !IsSaved(f))
						continue;
					object value;
					if (TryMap(f.GetValue(src), engine, map, depth, out value))
						f.SetValue(dst, value);
				}
			}
		}

		// What the engine saves of a game class: public or SerializeField fields, not readonly, of a savable type.
		static bool IsSaved(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
				return false;
			return IsSavable(f.FieldType, true);
		}

		static bool IsSavable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			// Any value type counts as savable here, so every such field of a game class is
			// copied. Unity does not save a custom struct that lacks the Serializable attribute.
			if (t.IsValueType)
				return true;
			if (t.IsArray)
				return allowCollection && t.GetArrayRank() == 1 && IsSavable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSavable(t.GetGenericArguments()[0], false);
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static bool TryMap(object v, bool engine, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			// A null field stays null in the copy. Unity keeps no null for a saved field of a
			// Serializable game class, and gives it a new instance instead.
			if (v == null)
				return true;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string)
				return true;
			if (v is Delegate)
				return false;
			object seen;
			// An object that was already copied is reused. So if two fields share one instance of
			// a Serializable game class, their copies share one instance too. Unity saves such
			// instances inline, so its copies become separate objects.
			if (map.TryGetValue(v, out seen))
			{
				result = seen;
				return true;
			}
			if (depth >= MaxDepth)
				return false;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (TryMap(a.GetValue(i), engine, map, depth + 1, out e))
						n.SetValue(e, i);
				}
				result = n;
				return true;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || (engine && v is IDictionary)))
			{
				object n = Activator.CreateInstance(t);
				map[v] = n;
				if (v is IDictionary)
				{
					foreach (DictionaryEntry e in (IDictionary)v)
					{
						object k, val;
						if (TryMap(e.Key, engine, map, depth + 1, out k) && TryMap(e.Value, engine, map, depth + 1, out val))
							((IDictionary)n)[k] = val;
					}
				}
				else
				{
					foreach (object e in (IList)v)
					{
						object m;
						((IList)n).Add(TryMap(e, engine, map, depth + 1, out m) ? m : null);
					}
				}
				result = n;
				return true;
			}
			if (t.Assembly == s_Engine || (!engine && IsSavable(t, false)))
			{
				object n = t.Assembly == s_Engine || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
					? RuntimeHelpers.GetUninitializedObject(t)
					: Activator.CreateInstance(t, true);
				map[v] = n;
				CopyFields(v, n, map, depth + 1);
				result = n;
				return true;
			}
			// Anything else held by an engine holder is shared; a game class's unsaved field keeps its default.
			return engine;
		}
	}
}
