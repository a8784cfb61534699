// Part of the stand-in of the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// The stand-in's own entry point, used only by start/ and the tests: the data folder, the frame tick and
	// a reset. Everything else in here is the engine's bookkeeping: live objects, behaviours, coroutines,
	// Invoke timers, destroys deferred to the end of the frame and level loads.
	public static class EngineLoop
	{
		static readonly string[] s_DefaultLevels = { "VelbeRio2Start", "LoadingScene" };

		// Folder that Application.dataPath names; Resources.Load reads <DataFolder>/Resources.
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

		// Folder that Application.persistentDataPath names (files the game saves); by default one for this run.
		public static string PersistentFolder = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);

		// Level names by build index; a name loaded for the first time is added at the end.
		public static readonly List<string> LevelNames = new List<string>(s_DefaultLevels);

		// Exceptions thrown by game code that the engine called; printed and kept, as the engine goes on.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		enum Phase { Fixed, Normal, EndOfFrame }

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public float Repeat;
			public bool Cancelled;
		}

		sealed class LevelLoad
		{
			public string Name;
			public int Index;
			public bool Additive;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<AsyncOperation> s_AsyncLoads = new List<AsyncOperation>();
		static LevelLoad s_PendingLoad;
		static bool s_InFrame;
		static double s_FixedTimeLeft;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel = -1;

		// ---- Frames ----

		// One frame: time advances by deltaTime (scaled by Time.timeScale), the mouse takes its next state, pending
		// level loads finish, then Start (for new behaviours), as many fixed steps (FixedUpdate, with Time.deltaTime
		// the fixed step) as the elapsed game time holds, coroutine steps, Invoke timers, Update, LateUpdate, the
		// destroys and level loads asked for meanwhile, and the coroutines waiting for the end of the frame.
		public static void Tick(float deltaTime = 1f / 60f)
		{
			s_InFrame = true;
			try
			{
				Time.Advance(deltaTime);
				Input.NextFrame();
				CompleteAsyncLoads();
				RunStarts();
				RunFixedSteps();
				RunStarts();
				// Coroutines that yielded null, WaitForSeconds, a Coroutine, a WWW or an
				// AsyncOperation resume here, before Update. Unity resumes them after Update and
				// before LateUpdate, so a value set in Update is not yet seen by such a coroutine
				// in the same frame.
				StepCoroutines(Phase.Normal);
				RunInvokes();
				RunStarts();
				CallAll("Update");
				CallAll("LateUpdate");
				FlushPending();
				StepCoroutines(Phase.EndOfFrame);
			}
			finally
			{
				s_InFrame = false;
			}
			FlushPending();
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// As many fixed steps as the elapsed game time holds, Time.deltaTime being the fixed step meanwhile; the
		// rest carries over to the next frame.
		static void RunFixedSteps()
		{
			float frameDelta = Time.deltaTime;
			s_FixedTimeLeft += frameDelta;
			Time.deltaTime = Time.fixedDeltaTime;
			// Any backlog is worked off in one frame, however large. Unity caps the catch-up with
			// Time.maximumDeltaTime, so one long Tick here runs more FixedUpdate calls than Unity
			// would.
			while (Time.fixedDeltaTime > 0f && s_FixedTimeLeft >= Time.fixedDeltaTime)
			{
				s_FixedTimeLeft -= Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				StepCoroutines(Phase.Fixed);
			}
			Time.deltaTime = frameDelta;
		}

		public static void RunFrames(int n, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < n; i++)
				Tick(deltaTime);
		}

		// Destroys every object, clears PlayerPrefs and the queued clicks, sets the time back to 0 and forgets the
		// loaded level.
		public static void Reset()
		{
			s_InFrame = false;
			foreach (GameObject go in LiveObjects())
				if (go.m_Transform.m_Parent == null)
					DestroyNow(go);
			FlushPending();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_AsyncLoads.Clear();
			s_PendingLoad = null;
			s_FixedTimeLeft = 0;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Time.Reset();
			Resources.ClearCache();
			s_LoadedLevelName = "";
			s_LoadedLevel = -1;
			LevelNames.Clear();
			LevelNames.AddRange(s_DefaultLevels);
			Exceptions.Clear();
		}

		// ---- Objects ----

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>(s_Objects.Count);
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed)
					live.Add(go);
			return live;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.m_Destroyed)
				throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform))
			{
				Debug.LogError("Can't add component 'Transform' to " + go.m_Name + " because such a component is already added to the game object!");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(rc.m_Type) == null)
					AddComponent(go, rc.m_Type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Add(mb);
				if (go.activeInHierarchy)
					Awaken(mb);
			}
			return c;
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			CallMagic(mb, "Awake");
			if (!mb.m_Destroyed && !mb.m_Dying && mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				CallMagic(mb, "OnEnable");
			}
		}

		static void Subtree(GameObject go, List<GameObject> list, bool activeOnly)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (!activeOnly || child.m_GameObject.m_ActiveSelf)
					Subtree(child.m_GameObject, list, activeOnly);
		}

		static List<MonoBehaviour> BehavioursOf(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					list.Add(mb);
			}
			return list;
		}

		// The object (and the part of its subtree that follows it) became active or inactive in the hierarchy.
		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			List<GameObject> affected = new List<GameObject>();
			Subtree(go, affected, true);
			foreach (GameObject g in affected)
			{
				foreach (MonoBehaviour mb in BehavioursOf(g))
				{
					if (mb.m_Destroyed || mb.m_Dying)
						continue;
					if (nowActive)
					{
						if (!g.activeInHierarchy)
							continue;
						if (!mb.m_Awoken)
							Awaken(mb);
						else if (mb.m_Enabled && !mb.m_OnEnableCalled)
						{
							mb.m_OnEnableCalled = true;
							CallMagic(mb, "OnEnable");
						}
					}
					else
					{
						StopCoroutines(mb, c => true);
						if (mb.m_OnEnableCalled)
						{
							mb.m_OnEnableCalled = false;
							CallMagic(mb, "OnDisable");
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || mb.m_Dying || mb.m_GameObject == null || !mb.m_Awoken)
				return;
			if (!mb.m_GameObject.activeInHierarchy)
				return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMagic(mb, "OnEnable");
			}
			else if (!mb.m_Enabled && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMagic(mb, "OnDisable");
			}
		}

		// ---- Destroy ----

		// Destroy waits for the end of the current frame; outside a frame it happens at once.
		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			if (s_InFrame)
			{
				if (!s_PendingDestroy.Contains(obj))
					s_PendingDestroy.Add(obj);
			}
			else
				DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_Dying)
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
			{
				obj.m_Dying = true;
				if (obj is ScriptableObject)
				{
					CallMagic(obj, "OnDisable");
					CallMagic(obj, "OnDestroy");
				}
				obj.m_Destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all, false);
			foreach (GameObject g in all)
				g.m_Dying = true;
			foreach (GameObject g in all)
				foreach (MonoBehaviour mb in BehavioursOf(g))
					if (mb.m_OnEnableCalled && !mb.m_Destroyed)
					{
						mb.m_OnEnableCalled = false;
						CallMagic(mb, "OnDisable");
					}
			foreach (GameObject g in all)
				foreach (MonoBehaviour mb in BehavioursOf(g))
					if (mb.m_Awoken && !mb.m_Destroyed && !mb.m_Dying)
					{
						mb.m_Dying = true;
						CallMagic(mb, "OnDestroy");
					}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						StopCoroutines(mb, x => true);
						CancelInvoke(mb, null);
					}
					c.m_Destroyed = true;
				}
				g.m_Destroyed = true;
			}
			go.m_Transform.Unlink();
		}

		static void DestroyComponent(Component c)
		{
			c.m_Dying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					CallMagic(mb, "OnDisable");
				}
				if (mb.m_Awoken)
					CallMagic(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			if (c.m_GameObject != null)
				c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		static void FlushPending()
		{
			for (int guard = 0; guard < 100 && (s_PendingDestroy.Count > 0 || s_PendingLoad != null); guard++)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
				if (s_PendingLoad != null)
				{
					LevelLoad l = s_PendingLoad;
					s_PendingLoad = null;
					DoLoad(l);
				}
			}
		}

		// ---- Levels ----

		internal static bool IsLoadingLevel
		{
			get { return s_PendingLoad != null || s_AsyncLoads.Count > 0; }
		}

		internal static int LevelIndex(string name)
		{
			// A name that is not listed is appended and given the next index, so loading it by
			// name always goes ahead. Unity refuses a level that is not in the build settings and
			// logs an error instead.
			int i = LevelNames.IndexOf(name);
			if (i < 0)
			{
				LevelNames.Add(name);
				i = LevelNames.Count - 1;
			}
			return i;
		}

		internal static string LevelName(int index)
		{
			if (index < 0 || index >= LevelNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return LevelNames[index];
		}

		// Application.LoadLevel: at the end of the current frame, or at once outside a frame.
		internal static void LoadLevel(string name, int index, bool additive)
		{
			LevelLoad l = new LevelLoad { Name = name, Index = index, Additive = additive };
			if (s_InFrame)
				s_PendingLoad = l;
			else
				DoLoad(l);
		}

		internal static AsyncOperation LoadLevelAsync(string name, int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_LevelName = name;
			op.m_LevelIndex = index;
			op.m_Additive = additive;
			s_AsyncLoads.Add(op);
			return op;
		}

		static void CompleteAsyncLoads()
		{
			while (s_AsyncLoads.Count > 0)
			{
				AsyncOperation op = s_AsyncLoads[0];
				if (!op.allowSceneActivation)
				{
					op.m_Progress = 0.9f;
					return;
				}
				s_AsyncLoads.RemoveAt(0);
				op.m_Progress = 1f;
				op.m_IsDone = true;
				DoLoad(new LevelLoad { Name = op.m_LevelName, Index = op.m_LevelIndex, Additive = op.m_Additive });
			}
		}

		// A new level: every root object not kept by DontDestroyOnLoad goes, then the rest hear OnLevelWasLoaded.
		// No scene content is built. An additive load adds nothing and changes nothing.
		static void DoLoad(LevelLoad l)
		{
			if (l.Additive)
				return;
			s_LoadedLevelName = l.Name;
			s_LoadedLevel = l.Index;
			foreach (GameObject go in LiveObjects())
				if (go.m_Transform.m_Parent == null && !go.m_KeepOnLoad)
					DestroyNow(go);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && !mb.m_Dying && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
					CallMagic(mb, "OnLevelWasLoaded", l.Index);
		}

		// The behaviours hear OnApplicationQuit; the stand-in then runs on, as nothing reads that it quit.
		internal static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken)
					CallMagic(mb, "OnApplicationQuit");
		}

		// ---- Calls to behaviours ----

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && !mb.m_Dying && mb.m_Enabled && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Started && mb.m_Awoken && Runs(mb))
				{
					mb.m_Started = true;
					CallMagic(mb, "Start");
				}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Runs(mb))
				{
					MethodInfo m = FindMethod(mb.GetType(), name, 0);
					if (m != null)
						Call(mb, m, null);
				}
		}

		// Calls a message method (Awake, OnEnable, OnLevelWasLoaded...) if the object's class has one, private
		// ones too; one that returns IEnumerator runs as a coroutine.
		internal static bool CallMagic(Object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null)
				return false;
			IEnumerator routine = Call(target, m, args.Length == 0 ? null : args) as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null)
				StartCoroutine(mb, routine, name);
			return true;
		}

		static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.Error.WriteLine(e.ToString());
		}

		// The most derived instance method of that name with that many parameters (-1: any), any visibility.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			(Type, string, int) key = (type, name, paramCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount))
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			s_Methods[key] = found;
			return found;
		}

		// The one-parameter method of that name whose parameter takes the value, among overloads.
		static MethodInfo FindOverload(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return m;
			return null;
		}

		// SendMessage: the named method on every MonoBehaviour of an active object; one parameter takes the value.
		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (MonoBehaviour mb in BehavioursOf(go))
			{
				if (mb.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), methodName, 1);
				if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					m = FindOverload(mb.GetType(), methodName, value) ?? m;
				object[] args = null;
				if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
				}
				else
				{
					MethodInfo m0 = FindMethod(mb.GetType(), methodName, 0);
					if (m0 != null)
						m = m0;
					else if (m != null)
					{
						Report(new ArgumentException("SendMessage " + methodName + ": the value " + value + " does not fit " + m));
						continue;
					}
				}
				if (m == null)
					continue;
				received = true;
				IEnumerator routine = Call(mb, m, args) as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine, methodName);
			}
			return received;
		}

		// ---- Coroutines ----

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value == null ? 0 : 1) ?? FindMethod(mb.GetType(), methodName, -1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return Call(mb, m, args) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.m_GameObject == null || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_MethodName = methodName;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine until it yields something to wait on, or ends. A yielded IEnumerator runs nested.
		static void Advance(Coroutine c)
		{
			while (c.m_Stack.Count > 0)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done)
					return;
				if (!moved)
				{
					c.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				c.m_Wait = y;
				c.m_WaitFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null)
					c.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
			c.m_Done = true;
			// Coroutines that yielded this one go on at once.
			foreach (Coroutine waiter in s_Coroutines.ToArray())
				if (!waiter.m_Done && waiter.m_Wait == c && !waiter.m_Owner.m_Destroyed)
					Advance(waiter);
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.m_Wait;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (w is WaitForFixedUpdate)
				return phase == Phase.Fixed && Time.frameCount > c.m_WaitFrame;
			if (phase != Phase.Normal || Time.frameCount <= c.m_WaitFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= c.m_WaitUntil;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		static void StepCoroutines(Phase phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed)
				{
					c.m_Done = true;
					continue;
				}
				if (Ready(c, phase))
					Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner && !c.m_Done && which(c))
					c.m_Done = true;
		}

		// ---- Invoke timers (scaled time) ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = methodName, Due = Time.time + time, Repeat = repeatRate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)owner && (methodName == null || e.Method == methodName))
					e.Cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled || e.Owner.m_Destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (Time.time < e.Due)
					continue;
				if (e.Repeat > 0f)
					e.Due += e.Repeat;
				else
					e.Cancelled = true;
				MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Call(e.Owner, m, null);
			}
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		// ---- Types by name (asset files name their class) ----

		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found) && found != null)
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetType(name);
				if (found != null)
					break;
			}
			if (found == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type t in types)
						if (t != null && t.Name == name)
						{
							found = t;
							break;
						}
					if (found != null)
						break;
				}
			s_Types[name] = found;
			return found;
		}
	}
}
