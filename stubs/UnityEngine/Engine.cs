// Stand-in for the engine's player loop: host-facing calls (step frames, register scene builders, reset),
// messages, coroutines, deferred destroys and scene loads. Not the engine; it only lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> pendingAwake = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
		static readonly List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool buildingAsset;
		static double fixedAccumulator;
		public static int frame;
		/// <summary>Every exception a script threw (the engine logs them and goes on), and every line the stand-in printed.</summary>
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> log = new List<string>();
		public static bool quiet;

		/// <summary>Host call: forget every object, coroutine, input, time, scene builder and in-memory preference.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); pendingAwake.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingLoads.Clear();
			scenes.Clear(); errors.Clear(); log.Clear(); Physics.Clear(); Resources.Clear(); Input.Reset(); GUI.Reset();
			Time.time = Time.fixedTime = 0; Time.deltaTime = FixedStep; Time.timeScale = 1; fixedAccumulator = 0; frame = 0;
			Application.loadedLevelName = ""; PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Host call: loads a scene at once, as the engine does on launch.</summary>
		public static void LoadScene(string name) { QueueLoad(name, false); ProcessLoads(); }

		public static void Print(string line)
		{
			log.Add(line);
			if (!quiet) Console.WriteLine(line);
		}

		internal static void Report(Exception e, string where)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			errors.Add(where + ": " + e);
			Print("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
		}

		/// <summary>Host call: runs frames of 0.02 s for the given time.</summary>
		public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds / FixedStep); i++) Frame(); }

		/// <summary>Host call: runs frames until the condition holds or the time is up; tells which.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (int i = 0; i < maxSeconds / FixedStep; i++) { if (done()) return true; Frame(); }
			return done();
		}

		/// <summary>Host call: one frame of the given real time.</summary>
		public static void Frame(float dt = FixedStep)
		{
			frame++;
			AwakePending();
			foreach (var b in Live(false)) if (!b.started) { b.started = true; Messages.Send(b, "Start"); }

			fixedAccumulator += dt * Time.timeScale;
			// This loop runs as many fixed steps as the elapsed time holds, with no cap; Unity
			// limits the fixed steps in one frame with Time.maximumDeltaTime.
			while (fixedAccumulator >= FixedStep - 1e-6)
			{
				fixedAccumulator -= FixedStep;
				Time.fixedTime += FixedStep; Time.time = Time.fixedTime; Time.deltaTime = FixedStep;
				foreach (var b in Live(true)) Messages.Send(b, "FixedUpdate");
				Physics.Step(FixedStep);
			}
			Time.time = Time.fixedTime + (float)fixedAccumulator;
			Time.deltaTime = dt * Time.timeScale;

			foreach (var b in Live(true)) Messages.Send(b, "Update");
			ResumeCoroutines(false);
			foreach (var b in Live(true)) Messages.Send(b, "LateUpdate");
			GUI.BeginFrame();
			foreach (var b in Live(true)) Messages.Send(b, "OnGUI");
			ResumeCoroutines(true);
			ProcessDestroys();
			ProcessLoads();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Live(bool startedOnly) =>
			objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>()
				.Where(b => !b.destroyed && b.enabled && (!startedOnly || b.started)).ToArray();

		internal static void AwakePending()
		{
			for (int i = 0; i < pendingAwake.Count; i++)
			{
				var c = pendingAwake[i];
				if (c.destroyed || c.gameObject.destroyed) { pendingAwake.RemoveAt(i--); continue; }
				if (!c.gameObject.activeInHierarchy) continue;
				pendingAwake.RemoveAt(i--);
				if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Messages.Send(b, "Awake"); }
			}
		}

		/// <summary>Host call: sends OnApplicationPause to every live script.</summary>
		public static void ApplicationPause(bool paused) { foreach (var b in Live(true)) Messages.Send(b, "OnApplicationPause", paused); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			c.Advance();
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if ((c.waitFor is WaitForEndOfFrame) != endOfFrame || c.lastFrame == frame && !endOfFrame) continue;
				bool ready = c.waitFor switch
				{
					WaitForSeconds w => Time.time >= w.resumeAt,
					WWW w => w.isDone,
					AsyncOperation a => a.isDone,
					Coroutine other => other.done,
					_ => true
				};
				if (!ready) continue;
				c.Advance();
				if (c.done) coroutines.Remove(c);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is null) return;
			pendingDestroy.Add((obj, delay <= 0 ? float.NegativeInfinity : Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (var d in pendingDestroy.ToArray())
			{
				if (d.due > Time.time) continue;
				pendingDestroy.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
				coroutines.RemoveAll(c => c.owner.gameObject == go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
			}
			else obj.destroyed = true;
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			var op = new AsyncOperation();
			pendingLoads.Add((name, additive, op));
			return op;
		}

		static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				var (name, additive, op) = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!additive)
				{
					foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
					Application.loadedLevelName = name;
				}
				Print((additive ? "[engine] scene added: " : "[engine] scene loaded: ") + name);
				if (scenes.TryGetValue(name, out var build)) build();
				AwakePending();
				op.progress = 1; op.isDone = true;
			}
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return cache[(type, name)] = m;
		}

		internal static void Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour b) || b.destroyed) return;
			var m = Find(c.GetType(), name);
			if (m == null) return;
			try
			{
				var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (Exception e) { Engine.Report(e, c.GetType().Name + "." + name); }
		}

		/// <summary>Sends a message to every live script on the object.</summary>
		internal static void SendToObject(GameObject go, string name, params object[] args)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && b.enabled) Send(c, name, args);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float resumeAt;
		/// <summary>
		/// The wait is timed from when the object is constructed, so an instance kept and yielded
		/// again resumes at once; Unity times it from each yield, so a reused instance waits again.
		/// </summary>
		public WaitForSeconds(float seconds) { resumeAt = Time.time + seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal bool done;
		internal int lastFrame;

		internal void Advance()
		{
			lastFrame = Engine.frame;
			waitFor = null;
			while (stack.Count > 0)
			{
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e) { Engine.Report(e, owner.GetType().Name + " coroutine"); stack.Clear(); break; }
				if (!more) { stack.Pop(); continue; }
				var current = stack.Peek().Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitFor = current;
				return;
			}
			done = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = Engine.FixedStep;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}
}
