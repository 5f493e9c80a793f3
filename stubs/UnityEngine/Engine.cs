// Stand-in for the Unity engine's player loop (UnityEngine): the frame loop, coroutines, Invoke, destroying,
// Instantiate, scene loading through a loader that the host registers, Time, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// The host's scene table: builds the objects of a scene by its name.
		public static Action<string> sceneLoader;
		/// <summary>
		/// frameTime is the fixed step that every Step adds to the clock, unlike Unity, which
		/// measures the real time between frames.
		/// </summary>
		public static float frameTime = 0.02f;
		public static bool quitRequested;
		public static readonly List<Exception> errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> unawoken = new List<Behaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int holdAwake;
		internal static int buildingAssets;
		static string pendingScene;
		static AsyncOperation pendingOperation;

		internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.destroyed = true;
			objects.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); unawoken.Clear(); errors.Clear();
			holdAwake = 0; pendingScene = null; pendingOperation = null; quitRequested = false;
			Application.loadedLevelName = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
		}

		// Loads a scene at once, as the host does for the first scene.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(g => !g.keepOnLoad && g.transform.parent == null).ToList()) DestroyNow(go);
			doomed.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Debug.Log("[scene] " + name + " at frame " + Time.frameCount);
			holdAwake++;
			try { sceneLoader?.Invoke(name); }
			finally { holdAwake--; }
			AwakePending();
		}

		internal static void RequestScene(string name, AsyncOperation op) { pendingScene = name; pendingOperation = op; }

		public static void Run(int frames) { for (int i = 0; i < frames && !quitRequested; i++) Step(); }

		/// <summary>
		/// Step calls Start, Update, LateUpdate and OnGUI but never FixedUpdate, which Unity calls
		/// on its fixed timestep; Physics.Simulate runs once per frame instead.
		/// </summary>
		public static void Step()
		{
			Time.Advance(frameTime);
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Runs(mb)) { mb.started = true; if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); }
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Call(mb, "Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.time > Time.time || !invokes.Contains(inv)) continue;
				if (inv.repeat >= 0) inv.time += Math.Max(inv.repeat, frameTime); else invokes.Remove(inv);
				if (inv.target) Call(inv.target, inv.method);
			}
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.startFrame != Time.frameCount && Ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			Physics.Simulate();
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
			List<MonoBehaviour> gui = Live().Where(mb => mb.started && Method(mb.GetType(), "OnGUI") != null).ToList();
			GUI.RunPasses(() => { foreach (MonoBehaviour mb in gui) if (Runs(mb)) { GUI.ResetState(); Call(mb, "OnGUI"); } });
			foreach (var d in doomed.ToList()) if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (pendingScene != null && (pendingOperation == null || pendingOperation.allowSceneActivation))
			{
				string name = pendingScene; AsyncOperation op = pendingOperation;
				pendingScene = null; pendingOperation = null;
				LoadScene(name);
				if (op != null) { op.progress = 1f; op.isDone = true; }
			}
			else if (pendingOperation != null) pendingOperation.progress = 0.9f;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
			return list;
		}

		// ---- life cycle ----
		internal static void Added(Behaviour b)
		{
			unawoken.Add(b);
			if (holdAwake == 0) AwakePending();
		}
		internal static void Activated(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
					if (b.awoken && b.enabled && t.gameObject.activeInHierarchy && b is MonoBehaviour mb) Call(mb, "OnEnable");
			if (holdAwake == 0) AwakePending();
		}
		internal static void Deactivated(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					coroutines.RemoveAll(c => c.owner == mb);
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
				}
		}
		static void AwakePending()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Behaviour b in unawoken.ToList())
				{
					if (b.destroyed || b.awoken || b.gameObject == null) { unawoken.Remove(b); continue; }
					if (!b.gameObject.activeInHierarchy) continue;
					unawoken.Remove(b);
					b.awoken = true;
					any = true;
					if (b is MonoBehaviour mb)
					{
						Call(mb, "Awake");
						if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
					}
				}
			}
		}

		// ---- calling the game's methods ----
		internal static MethodInfo Method(Type type, string name)
		{
			(Type, string) key = (type, name);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 || p.Length == 1 && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			return null;
		}
		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			return m == null || m.GetParameters().Length > 0 ? null : Call(mb, m, null);
		}
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
		}
		internal static void Fail(Exception e)
		{
			errors.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, startFrame = Time.frameCount };
			c.stack.Push(routine);
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c))) c.done = true;
		}
		static bool Ready(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is AsyncOperation op) return op.isDone;
			if (c.wait is WaitForSeconds w) return Time.time >= c.waitUntil;
			// WaitForEndOfFrame and WaitForFixedUpdate fall through to true here, so they resume
			// in the next frame's coroutine pass, whereas Unity resumes them at the end of the
			// same frame and after FixedUpdate.
			return true;
		}
		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Fail(e); c.done = true; return; }
				if (!moved) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				return;
			}
			c.done = true;
		}
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.Walk().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c, t.gameObject.activeInHierarchy);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Component comp) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				coroutines.RemoveAll(x => x.owner == mb);
				invokes.RemoveAll(x => x.target == mb);
				if (mb.awoken && active && mb.enabled) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- finding ----
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- Instantiate: a deep copy of the object and its children, references inside the copy pointing into it ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			holdAwake++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { holdAwake--; }
			AwakePending();
			return map[original];
		}
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
				if (n is Behaviour b) { b.enabled = ((Behaviour)c).enabled; Added(b); }
			}
			foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Copied(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}
		static bool Copied(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
				|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
				|| t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length && copy.Rank == 1; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			return value;
		}
		// Prefabs and other assets: objects built here stay out of the scene until instantiated.
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			buildingAssets++;
			try { return build(); }
			finally { buildingAssets--; }
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitUntil;
		internal int startFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		public float progress;
		public int priority;
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float deltaTime, time, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad, timeScale = 1f, fixedDeltaTime = 0.02f, maximumDeltaTime = 0.3333f;
		public static int frameCount;
		/// <summary>
		/// smoothDeltaTime just returns deltaTime and fixedTime returns time, whereas Unity smooths
		/// the first over recent frames and steps the second by fixedDeltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return time; } }
		/// <summary>
		/// Every frame advances by the same step scaled by timeScale, while Unity's deltaTime and
		/// realtimeSinceStartup follow the wall clock.
		/// </summary>
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset() { deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0; timeScale = 1f; frameCount = 0; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool runInBackground, isEditor, isPlaying = true;
		public static int targetFrameRate = -1;
		/// <summary>
		/// platform stays LinuxPlayer unless a caller sets it, while Unity reports the platform it
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath
		{
			get
			{
				// In Unity this path is fixed per platform; here it comes from the UNITY_DATA_PATH
				// variable or a folder under the temp path, and the directory is created on each
				// read.
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "schrodingers-cat");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void LoadLevel(string name) { Engine.RequestScene(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestScene(name, op);
			return op;
		}
		/// <summary>
		/// Quit only logs and sets the flag that Engine.Run checks before each frame, so the
		/// current Step still finishes; unlike a Unity player, the process does not end.
		/// </summary>
		public static void Quit() { Debug.Log("[quit]"); Engine.quitRequested = true; }
		/// <summary>
		/// OpenURL only logs the address; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored; Unity uses it to link the message to that object in the
		/// Editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Engine.Fail(e); }
		/// <summary>
		/// DrawLine, DrawRay and Break do nothing here, while Unity draws lines in the Scene view
		/// and pauses the Editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
		public static void Break() { }
	}
}
