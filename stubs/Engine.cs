// Stand-in for the Unity player loop and its small static services: Engine (what the host drives:
// scenes and frames), Time, Debug, Input, Application and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string name; public MethodInfo method; public double due; public float rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static double now;
		internal static int frame, suspend;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static TextWriter Output { get; set; } = Console.Out;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Frame()
		{
			frame++;
			// Each frame lasts exactly one fixed step scaled by timeScale and runs at most one
			// FixedUpdate, whereas Unity's deltaTime follows real frame time and can run zero or
			// several FixedUpdates per frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			StartPass();
			if (Time.timeScale > 0)
			{
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.deltaTime = dt;
				StartPass();
			}
			Each("Update");
			RunInvokes();
			RunCoroutines();
			DestroyDue();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
				DestroyDue();
			}
			objects.RemoveAll(g => g.destroyed);
		}

		public static void Clear()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
			Physics2D.contacts.Clear();
			pendingScene = null;
			now = 0; frame = 0; suspend = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
		}

		internal static void Print(string line) { Output.WriteLine(line); }

		// A script callback; an exception is printed like Debug.LogException and the loop goes on.
		internal static object Call(object target, MethodInfo m, params object[] args)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
			return null;
		}
		internal static void LogException(Exception e)
		{
			// The first frame in the game's (or the stand-in's) code, not in the runtime library.
			MethodBase at = null;
			foreach (var f in new System.Diagnostics.StackTrace(e).GetFrames())
			{
				at = f.GetMethod();
				if (at?.DeclaringType != null && at.DeclaringType.Assembly != typeof(object).Assembly) break;
			}
			Print(e.GetType().Name + ": " + e.Message + (at == null ? "" : " at " + at.DeclaringType?.Name + "." + at.Name));
		}

		// Unity finds the messages by name, private ones too, up the script's class chain.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition) { m = mi; break; }
			methods[(type, name)] = m;
			return m;
		}
		internal static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			object r = Call(mb, m, args);
			if (r is IEnumerator e && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
		}

		// Awake the first time the object is active in the hierarchy, OnEnable/OnDisable on changes.
		internal static void Refresh(Behaviour b)
		{
			if (suspend > 0 || b.destroyed || !(b is MonoBehaviour mb)) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed) return;
				active = b.gameObject.activeInHierarchy;
			}
			bool want = active && b.enabled;
			if (want && !mb.isOn) { mb.isOn = true; Send(mb, "OnEnable"); }
			else if (!want && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
			if (!active) StopCoroutines(mb);
		}
		internal static void RefreshTree(GameObject go)
		{
			if (suspend > 0) return;
			foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
			foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour mb) yield return mb;
		}
		static void StartPass()
		{
			foreach (var mb in Behaviours())
				if (mb.isOn && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
		}
		static void Each(string message)
		{
			foreach (var mb in Behaviours())
				if (mb.isOn && mb.started && !mb.destroyed) Send(mb, message);
		}

		// Invoke and InvokeRepeating, on scaled time; they run while the script is disabled too.
		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || now < inv.due - 1e-6) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.rate < 0) invokes.Remove(inv);
				else inv.due += Math.Max(inv.rate, 1e-6f);
				Call(inv.owner, inv.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Print("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); }
			if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.waitUntil = 0;
			c.waitingOn = null;
			if (y is WaitForSeconds w) c.waitUntil = now + w.seconds;
			else if (y is Coroutine inner) c.waitingOn = inner;
			else if (y is IEnumerator nested) c.waitingOn = StartCoroutine(c.owner, nested, null);
		}
		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) { coroutines.Remove(c); continue; }
				if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				bool ready = c.waitingOn != null ? c.waitingOn.done : frame >= c.resumeFrame && now >= c.waitUntil - 1e-6;
				if (ready) Step(c);
			}
		}
		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
		}

		// Destroy: done at the end of the frame; a GameObject takes its children with it.
		static void DestroyDue()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				var item = destroyQueue[i];
				if (now < item.Value - 1e-6) continue;
				destroyQueue.RemoveAt(i--);
				DestroyNow(item.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.GetComponentsInChildren<Component>(true);
				foreach (var c in all) if (c is MonoBehaviour mb && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
				foreach (var c in all) Kill(c);
				foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}
		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
			c.destroyed = true;
		}

		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Print("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			int first = objects.Count;
			// The scene's objects get Awake/OnEnable once all of them exist, as when Unity loads a scene.
			suspend++;
			try { build(); }
			catch (Exception e) { LogException(e); }
			suspend--;
			foreach (var go in objects.GetRange(first, objects.Count - first))
				if (!go.destroyed)
					foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Always 0.02 and read-only in this stub; Unity's default is also 0.02, but scripts there
		/// can change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
	}

	public static class Input
	{
		/// <summary>
		/// Settable here so the host can place the pointer; in Unity this property is read-only and
		/// follows the real mouse.
		/// </summary>
		public static Vector3 mousePosition { get; set; }
	}

	public static class Application
	{
		static string path;
		/// <summary>
		/// Settable, and read from an environment variable or a save folder under the working
		/// directory, unlike Unity, where this path is read-only and chosen by the platform.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = path ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(p);
				return p;
			}
			set { path = value; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		// Done at the end of the current frame.
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		/// <summary>
		/// The mode is ignored and only Single exists in this stub; Unity also offers Additive,
		/// which keeps the scenes already loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.pendingScene = sceneName; }
	}
}
