// Stand-in for the Unity 4.6 player loop. Not Unity API: the host program and the tests drive it through
// Engine.Step (one frame), Engine.Reset and Engine.ResourcesRoot. It keeps the scene's objects, calls the
// life-cycle messages, runs coroutines and Invokes, destroys at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool s_BuildingAsset;
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_PendingStart = new List<Component>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		internal static int s_Frame;
		internal static string s_PendingLevel;
		internal static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();

		/// <summary>Every log line and exception, for the host and the tests to read.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by game code during messages, coroutines and invokes.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Where log lines go besides Log (the host prints them); null keeps them quiet.</summary>
		public static Action<LogType, string> LogSink;
		/// <summary>The project's Resources folder.</summary>
		public static string ResourcesRoot = FindResources();
		public static int FrameCount { get { return s_Frame; } }
		/// <summary>A text resource that stands in place of the file at that Resources path until the next Reset (tests point settings at their own server).</summary>
		public static void SetText(string path, string text) { Resources.s_Texts[path] = text; }

		static string FindResources()
		{
			for (var d = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
				if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "Resources"))) return System.IO.Path.Combine(d.FullName, "Resources");
			return "Resources";
		}

		/// <summary>Quits the player (OnApplicationQuit) and forgets every object, timer and setting held in memory, as a fresh start.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed && mb.m_GameObject.m_Live) Call(mb, "OnApplicationQuit");
			foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
			s_Roots.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_PendingDestroy.Clear(); s_TimedDestroy.Clear();
			s_Coroutines.Clear(); s_Invokes.Clear(); s_Loads.Clear(); s_PendingLevel = null; s_Frame = 0;
			Log.Clear(); Exceptions.Clear();
			Time.Reset(); Application.Reset(); Resources.Reset(); Input.Reset(); Physics.Reset();
			lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
		}

		/// <summary>Runs one frame of the player loop with the given unscaled delta time; the device's input (touches,
		/// messages) is handed over once the frame's Start calls have run, as the input pass of Unity's Update.</summary>
		public static void Step(float dt, Action input = null)
		{
			s_Frame++;
			Time.Advance(dt);
			RunStarts();
			if (input != null)
			{
				try { input(); }
				catch (Exception e) { Report(e); }
			}
			// FixedUpdate and the physics step run exactly once per Step, whatever dt is. Unity
			// instead runs them zero or more times per frame at its fixed time step.
			CallAll("FixedUpdate");
			Physics.Step();
			RunStarts();
			CallAll("Update");
			foreach (Behaviour a in AllSceneObjects().SelectMany(g => g.m_Components.OfType<Behaviour>()).Where(b => !(b is MonoBehaviour)).ToArray())
				if (a.m_Enabled && !a.m_Destroyed && a.m_GameObject.m_Live) a.Tick();
			RunInvokes();
			RunCoroutines(false);
			foreach (AsyncOperation op in s_Loads.ToArray()) op.Advance();
			CallAll("LateUpdate");
			RunCoroutines(true);
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (var e in s_TimedDestroy.ToArray())
				if (e.Key <= Time.time) { s_TimedDestroy.Remove(e); s_PendingDestroy.Add(e.Value); }
			while (s_PendingDestroy.Count > 0)
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevelNow(level);
			}
		}

		static void LoadLevelNow(string level)
		{
			foreach (GameObject go in s_Roots.ToArray()) if (!go.m_DontDestroy) DestroyNow(go);
			int index = Application.SetLoaded(level);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_GameObject.m_Live) Call(mb, "OnLevelWasLoaded", index);
		}

		// ---- objects ----
		internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Roots.Add(go); }
		internal static void Root(GameObject go) { if (!go.m_IsAsset && !go.m_Destroyed && !s_Roots.Contains(go)) s_Roots.Add(go); }
		internal static void Unroot(GameObject go) { s_Roots.Remove(go); }
		internal static IEnumerable<GameObject> SceneRoots() { return s_Roots.Where(r => !r.m_Destroyed).ToArray(); }
		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject r in SceneRoots())
				foreach (Transform t in r.transform.AllNodes())
					if (!t.m_GameObject.m_Destroyed) yield return t.m_GameObject;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) s_Behaviours.Add(mb);
		}

		static bool ShouldBeLive(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy; }

		internal static void RefreshTree(GameObject go)
		{
			foreach (Transform t in go.transform.AllNodes())
			{
				GameObject n = t.m_GameObject;
				n.m_Live = ShouldBeLive(n);
				foreach (Component c in n.m_Components.ToArray()) RefreshComponent(c);
			}
		}

		internal static void RefreshComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.m_Destroyed || go == null) return;
			bool live = go.m_Live = ShouldBeLive(go);
			if (live)
			{
				if (!c.m_Awoken)
				{
					c.m_Awoken = true;
					Call(c, "Awake");
					if (c.m_Destroyed || !ShouldBeLive(go)) return;
				}
				bool en = !(c is Behaviour) || ((Behaviour)c).m_Enabled;
				if (en && !c.m_OnEnableCalled)
				{
					c.m_OnEnableCalled = true;
					Call(c, "OnEnable");
					c.EngineEnable();
					if (!c.m_Started) s_PendingStart.Add(c);
				}
				else if (!en && c.m_OnEnableCalled) Disable(c);
			}
			else if (c.m_OnEnableCalled)
			{
				Disable(c);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
			}
		}

		static void Disable(Component c)
		{
			c.m_OnEnableCalled = false;
			c.EngineDisable();
			Call(c, "OnDisable");
		}

		internal static void Destroy(Object o, float t)
		{
			if (Object.IsNull(o)) return;
			if (t > 0) s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
			else if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			var go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.AllNodes())
				{
					foreach (Component c in t.m_GameObject.m_Components.ToArray()) DestroyComponent(c);
					t.m_GameObject.m_Destroyed = true;
					t.m_GameObject.m_Live = false;
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Roots.Remove(go);
				return;
			}
			var comp = o as Component;
			if (comp is Transform) { DestroyNow(comp.m_GameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.m_GameObject.m_Components.Remove(comp); return; }
			o.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c.m_OnEnableCalled) Disable(c);
			if (c.m_Awoken) Call(c, "OnDestroy");
			c.m_Destroyed = true;
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Remove(mb);
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
			}
		}

		// ---- messages ----
		internal static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name);
				if (t != null) break;
			}
			return s_Types[name] = t;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_Methods[key] = m;
		}

		/// <summary>Calls a message on a component if its class has it; an exception is logged, as Unity does.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			Invoke(c, m, arg);
			return true;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static bool SendMessage(GameObject go, string method, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), method);
				if (m == null) continue;
				any = true;
				Invoke(c, m, value);
			}
			return any;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.m_Live) Call(mb, message);
		}

		static void RunStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				Component[] batch = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (Component c in batch)
				{
					if (c.m_Started || c.m_Destroyed || !c.m_OnEnableCalled || !c.m_GameObject.m_Live) continue;
					c.m_Started = true;
					Call(c, "Start");
				}
			}
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.m_GameObject.m_Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName, m_StartFrame = s_Frame };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
				co.m_Wait = cur;
				co.m_ResumeAt = cur is WaitForSeconds ? Time.time + ((WaitForSeconds)cur).m_Seconds : 0f;
				co.m_StartFrame = s_Frame;
				return;
			}
		}

		static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.m_Live) { Finish(co); continue; }
				object w = co.m_Wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.m_ResumeAt;
				else if (w is Coroutine) ready = ((Coroutine)w).m_Done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = co.m_StartFrame < s_Frame;
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in s_Coroutines.ToArray()) if (co.m_Owner == (object)owner && match(co)) Finish(co);
		}

		class InvokeEntry { public MonoBehaviour owner; public string name; public float at, rate; }

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_Invokes.Any(e => e.owner == (object)owner && (name == null || e.name == name));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (e.at > Time.time || !s_Invokes.Contains(e)) continue;
				if (e.rate > 0) e.at += e.rate; else s_Invokes.Remove(e);
				if (e.owner.m_GameObject.m_Live) Call(e.owner, e.name);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
			if (srcRoot == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			bool was = s_BuildingAsset;
			s_BuildingAsset = true;
			GameObject root;
			try { root = CloneNode(srcRoot, null, map); }
			finally { s_BuildingAsset = was; }
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map)
			{
				var src = pair.Key as Component;
				if (src != null && !(src is Transform)) Serializer.CopyFields(src, (Component)pair.Value, map);
			}
			if (!was)
			{
				foreach (Transform t in root.transform.AllNodes()) t.m_GameObject.m_IsAsset = false;
				s_Roots.Add(root);
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (!was) RefreshTree(root);
			return map[original];
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.hideFlags = src.hideFlags;
			Transform tr = go.transform;
			if (parent != null) { tr.m_Parent = parent; parent.m_Children.Add(tr); }
			tr.localPosition = src.transform.localPosition;
			tr.localRotation = src.transform.localRotation;
			tr.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children) if (!child.m_Destroyed) CloneNode(child.m_GameObject, tr, map);
			return go;
		}
	}
}
