// Stand-in for the Unity engine: the player loop (EngineLoop, the host's only entry), time, levels,
// settings storage and logging.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's part: runs frames and loads levels as Unity's player does.</summary>
	public static class EngineLoop
	{
		/// <summary>Makes the objects of level n, as a Unity scene holds them.</summary>
		public static Action<int> SceneBuilder;

		/// <summary>One frame: time, pending Awake/Start, native messages, due Invokes, Update, coroutines, animations, LateUpdate.</summary>
		public static void Step(float seconds)
		{
			Time.frameCount++;
			// Not capped here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
			Time.deltaTime = seconds * Time.timeScale;
			Engine.time += Time.deltaTime;
			Engine.levelTime += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			Engine.RunPendingAwakes();
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Engine.CallLifecycle(mb, "Start");
				}
			foreach (Action message in Engine.nativeMessages.ToArray())
			{
				Engine.nativeMessages.Remove(message);
				message();
			}
			Engine.RunInvokes();
			Engine.CallAll("Update");
			Engine.RunCoroutines();
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) go.GetComponent<Animation>()?.Tick(Time.deltaTime);
			Engine.CallAll("LateUpdate");
		}

		/// <summary>Steps frames of the given length until that much time has passed.</summary>
		public static void Run(float seconds, float frame = 0.1f)
		{
			for (float t = 0; t < seconds - 0.0001f; t += frame) Step(frame);
		}

		/// <summary>Back to a fresh start: every object gone, settings and level reset; time goes on, as it does in Unity.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null) Object.DestroyImmediate(go);
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.invokes.Clear();
			Engine.coroutines.Clear();
			Engine.nativeMessages.Clear();
			Engine.levelTime = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			SceneBuilder = null;
			PlayerPrefs.DeleteAll();
			Input.touches = new Touch[0];
			Random.seed = 0;
			UnityPlayerNativeActivity.currentActivity = new UnityPlayerNativeActivity();
		}

		/// <summary>As Android's UnityPlayer.UnitySendMessage: delivered to the named object next frame.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.nativeMessages.Add(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(methodName, message);
			});
		}
	}

	internal class PendingInvoke
	{
		public MonoBehaviour owner;
		public string method;
		public double due;
		public float repeat;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Action> nativeMessages = new List<Action>();
		internal static double time;
		internal static double levelTime;
		internal static bool building;
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length < found.GetParameters().Length))
						found = m;
			return methods[(type, name)] = found;
		}

		internal static void Call(object target, MethodInfo m, object value)
		{
			ParameterInfo[] p = m.GetParameters();
			object arg = p.Length == 0 ? null : value ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null);
			try
			{
				m.Invoke(target, p.Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// The script's own exception propagates out through Step, unlike Unity, which logs
				// an exception thrown in a script callback and carries on with the frame.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		internal static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) CallLifecycle(mb, name);
		}

		/// <summary>Awake (then OnEnable) for every behaviour on an active object that has not woken yet.</summary>
		internal static void RunPendingAwakes()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		private static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			CallLifecycle(mb, "Awake");
			RefreshEnabled(mb);
		}

		internal static void RefreshEnabled(MonoBehaviour mb)
		{
			bool on = mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy;
			if (on == mb.enableCalled) return;
			mb.enableCalled = on;
			CallLifecycle(mb, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>The object's hierarchy changed between inactive and active: Awake, OnEnable or OnDisable as Unity does.</summary>
		internal static void Activate(GameObject root)
		{
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (!mb.gameObject.activeInHierarchy)
				{
					mb.StopAllCoroutines();
				}
				else if (!mb.awoken)
				{
					if (!building) Wake(mb);
					continue;
				}
				RefreshEnabled(mb);
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			go.transform.AttachTo(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				mb.destroyed = true;
				if (mb.enableCalled) { mb.enableCalled = false; CallLifecycle(mb, "OnDisable"); }
				if (mb.awoken) CallLifecycle(mb, "OnDestroy");
				behaviours.Remove(mb);
				mb.CancelInvoke();
				mb.StopAllCoroutines();
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new PendingInvoke { owner = owner, method = method, due = time + delay, repeat = repeat });
		}

		internal static void RunInvokes()
		{
			foreach (PendingInvoke invoke in invokes.ToArray())
			{
				if (invoke.due > time + 1e-6 || !invokes.Contains(invoke)) continue;
				if (invoke.repeat > 0) invoke.due += invoke.repeat;
				else invokes.Remove(invoke);
				MethodInfo m = FindMethod(invoke.owner.GetType(), invoke.method);
				if (m != null) Call(invoke.owner, m, null);
			}
		}

		internal static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			if (!co.routine.MoveNext())
			{
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			co.waitingOn = current as Coroutine;
			co.resumeTime = current is WaitForSeconds wait ? time + wait.seconds : 0;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastFrame == Time.frameCount) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.resumeTime > time + 1e-6 || (co.waitingOn != null && !co.waitingOn.done)) continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad { get { return (float)Engine.levelTime; } }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>Unloads what was not kept, then builds level n; its objects wake once it is built.</summary>
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Object.DestroyImmediate(go);
			loadedLevel = index;
			Engine.levelTime = 0;
			Engine.building = true;
			try { EngineLoop.SceneBuilder?.Invoke(index); }
			finally { Engine.building = false; }
			Engine.RunPendingAwakes();
		}

		/// <summary>
		/// Only logs in this stub, whereas Unity closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves PlayerPrefs to
		/// disk.
		/// </summary>
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public struct Touch { }

	public static class Input
	{
		/// <summary>This frame's touches; the host sets them.</summary>
		public static Touch[] touches { get; set; } = new Touch[0];
	}
}
