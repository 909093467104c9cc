// Stands in for the Unity engine: the player loop that the host drives one frame at a time,
// scene loading, messages, coroutines, invokes, destruction and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host resets the engine, starts a first scene and then calls Frame once per step. Each
	/// frame advances Time by a fixed step and sends Start to new scripts, then FixedUpdate, a
	/// physics step, Update, due invokes and coroutines, LateUpdate, OnPostRender and OnGUI. It
	/// ends by doing due destructions, a requested level load and a requested quit. Scene setups
	/// registered in Scenes build each level, and scripts created while a setup runs are woken only
	/// after it finishes. Scripts receive messages by reflection, and exceptions they throw are
	/// written to Log.
	/// </summary>
	public static class Engine
	{
		/// <summary>The host's setup for each scene name, called when that scene loads.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Every line logged since the start.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool HasQuit { get; private set; }
		public const float FrameTime = 0.02f;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Component> pendingAwake = new List<Component>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		internal static bool building;
		private static string pendingLevel;
		private static bool quitRequested;

		private class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		/// <summary>The objects of the scene, kept ones included.</summary>
		public static List<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToList(); }

		/// <summary>Resets the whole engine, as a fresh start of the player.</summary>
		public static void Reset()
		{
			// The old run's objects are gone, so singletons kept in static fields compare equal to null.
			foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); pendingAwake.Clear(); pendingDestroy.Clear(); invocations.Clear();
			Log.Clear(); GUI.Reset(); Input.Reset(); Physics.Reset();
			Time.time = 0; Time.levelLoadTime = 0; Time.frameCount = 0;
			pendingLevel = null; quitRequested = false; HasQuit = false;
			Application.loadedLevelName = null;
		}

		/// <summary>Loads the first scene at once, as the player does at start.</summary>
		public static void Start(string scene)
		{
			pendingLevel = scene;
			LoadPendingLevel();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes an object built by a scene setup out of the scene, as a prefab asset.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				objects.Remove(t.gameObject);
				t.gameObject.isPrefab = true;
				pendingAwake.RemoveAll(c => c.gameObject == t.gameObject);
			}
			return go;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isPrefab) return;
			if (building) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		private static void Wake(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Message(b, "Awake", null);
			if (b.enabledValue && !b.destroyed) Message(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.isPrefab) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (!t.gameObject.activeSelfValue) continue;
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (now)
					{
						if (!b.awoken) { if (!building) Wake(b); }
						else if (b.enabledValue) Message(b, "OnEnable", null);
					}
					else
					{
						b.coroutines.Clear();
						if (b.awoken && b.enabledValue) Message(b, "OnDisable", null);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var m = b as MonoBehaviour;
			if (m == null || !m.awoken || !m.gameObject.activeInHierarchy) return;
			Message(m, m.enabledValue ? "OnEnable" : "OnDisable", null);
		}

		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>The most derived method of that name, whatever its access, as the engine finds messages.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on a script; a message that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Message(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(m.IsStatic ? null : b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) StartCoroutine(b, routine, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		private static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.awoken).ToList();
		}

		private static void Broadcast(string name, object value = null, bool onlyEnabled = true)
		{
			foreach (MonoBehaviour b in Live())
				if (!b.destroyed && (!onlyEnabled || b.enabledValue) && b.gameObject.activeInHierarchy) Message(b, name, value);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			var c = new Coroutine(routine, name);
			b.coroutines.Add(c);
			Step(b, c);
			return c;
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		private static void Step(MonoBehaviour b, Coroutine c)
		{
			c.waiting = null;
			while (!c.done && c.stack.Count > 0)
			{
				bool more;
				try { more = c.stack.Peek().MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = c.stack.Peek().Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.waiting = Time.time + w.seconds;
				else c.waiting = y;
				return;
			}
			c.done = true;
			b.coroutines.Remove(c);
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.waiting is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.waiting is float until) return Time.time >= until - 1e-4f;
			if (c.waiting is Coroutine inner) return inner.done;
			// As in the engine, a yield (null, a number or a download) resumes on a later frame than the one it was made in.
			if (c.waiting is WWW www) return www.isDone && c.frame < Time.frameCount;
			return c.frame < Time.frameCount;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour b in Live())
				foreach (Coroutine c in b.coroutines.ToList())
					if (!c.done && !b.destroyed && b.gameObject.activeInHierarchy && Ready(c, endOfFrame)) Step(b, c);
		}

		internal static void Invoke(MonoBehaviour b, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { target = b, method = method, time = Time.time + time, repeat = repeat });
		}


		private static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToList())
			{
				if (i.target.destroyed) { invocations.Remove(i); continue; }
				if (Time.time < i.time - 1e-4f || !i.target.gameObject.activeInHierarchy) continue;
				if (i.repeat >= 0) i.time += Math.Max(i.repeat, FrameTime); else invocations.Remove(i);
				Message(i.target, i.method, null);
			}
		}

		/// <summary>Runs one frame of the player loop; true when a scene was loaded at its end.</summary>
		public static bool Frame()
		{
			Time.frameCount++;
			Time.time += FrameTime;
			Input.BeginFrame();
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Message(b, "Start", null); }
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			RunInvocations();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			foreach (MonoBehaviour b in Live())
				if (b.enabledValue && !b.destroyed && b.GetComponent<Camera>() is Camera cam && cam.enabled) Message(b, "OnPostRender", null);
			// A control the host answers is handled in an input pass, then the frame is drawn again, as
			// the engine repaints after an input event.
			if (GUI.HasInput) { DrawGUI(); GUI.EndInput(); }
			DrawGUI();
			GUI.EndFrame();
			RunCoroutines(true);
			Input.EndFrame();
			foreach (var d in pendingDestroy.ToList())
				if (Time.time >= d.Value - 1e-4f) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			bool load = pendingLevel != null;
			if (load) LoadPendingLevel();
			if (quitRequested && !HasQuit)
			{
				Broadcast("OnApplicationQuit", null, false);
				HasQuit = true;
				Debug.Log("Application quit");
			}
			return load;
		}

		private static void DrawGUI()
		{
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Live())
				if (b.enabledValue && !b.destroyed && FindMethod(b.GetType(), "OnGUI") != null)
				{
					GUI.BeginScript(b);
					Message(b, "OnGUI", null);
				}
		}

		internal static void LoadLevel(string name)
		{
			if (!Scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has no scene setup"); return; }
			pendingLevel = name;
		}

		private static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.Where(o => !o.destroyed && !o.transform.root.gameObject.keep).ToList()) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			invocations.RemoveAll(i => i.target.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = Scenes.Keys.ToList().IndexOf(name);
			Time.levelLoadTime = Time.time;
			Debug.Log("Loaded level " + name);
			building = true;
			try { Scenes[name](); }
			finally { building = false; }
			foreach (Component c in pendingAwake.ToList())
				if (c.gameObject.activeInHierarchy) Wake(c);
			pendingAwake.Clear();
			Broadcast("OnLevelWasLoaded", Application.loadedLevel, false);
		}

		internal static void Quit() { quitRequested = true; }

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				go.transform.parent = null;
			}
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.awoken && b.enabledValue && b.gameObject.activeInHierarchy) Message(b, "OnDisable", null);
				if (b.awoken) Message(b, "OnDestroy", null);
				b.coroutines.Clear();
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		/// <summary>A deep copy of an object and its children, components and their fields included.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var c in map.Values.OfType<MonoBehaviour>().ToList())
				if (building) pendingAwake.Add(c); else if (c.gameObject.activeInHierarchy) Wake(c);
			return map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectValue = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		private static readonly string[] engineState = { "gameObjectValue", "coroutines", "awoken", "started", "destroyed", "instanceId" };

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engineState.Contains(f.Name)) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					f.SetValue(to, v);
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public static class Time
	{
		public static float time { get; internal set; }
		internal static float levelLoadTime;
		/// <summary>
		/// Here deltaTime is always the fixed 0.02-second step and FixedUpdate runs exactly once a
		/// frame, unlike Unity, where deltaTime follows the real frame time and FixedUpdate may run
		/// several times or not at all in a frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// These are fixed values here: the platform is always a Windows player outside the editor,
		/// whatever the machine, unlike Unity, which reports where it actually runs.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground;
		/// <summary>The data folder; the host chooses it.</summary>
		public static string dataPath = ".";
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// OpenURL and the two external calls only write a line to the log here, whereas Unity
		/// opens the URL or runs the call in the hosting web page.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")"); }
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
		/// <summary>
		/// Every level counts as fully streamed here, unlike Unity, where a streamed web player
		/// reports false and partial progress until the level's data has arrived.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
		public static float GetStreamProgressForLevel(string levelName) { return 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log.Add("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1024 by 768 here, unlike Unity, which reports the real window or
		/// screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool fullScreen = true;
	}
}
