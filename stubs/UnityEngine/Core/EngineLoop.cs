// Stand-in for the Unity engine: the player's frame loop (the host drives it) — scene objects, Awake/OnEnable/
// Start/FixedUpdate/Update/LateUpdate/OnGUI/OnDisable/OnDestroy found by reflection, coroutines, Invoke,
// Destroy at the end of the frame, scene loading through the host's builder, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
public static class EngineLoop {
	internal static readonly List<GameObject> objects = new List<GameObject>();   // the live scene
	internal static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
	internal static readonly List<Component> startQueue = new List<Component>();
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float every; }
	internal static readonly List<Invocation> invokes = new List<Invocation>();
	static (string name, LoadSceneMode mode, AsyncOperation op)? sceneRequest;
	static bool loading;   // while the host builds a scene, Awake waits until the whole scene is there

	// ---- host API ----
	public static Func<string, bool> sceneBuilder;
	public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed).ToArray();
	public static GameObject CreatePrefab(string name) => new GameObject(name, false);
	public static void Frame(float dt) {
		// realtimeSinceStartup and unscaledDeltaTime here follow the dt the host passes, not the
		// wall clock as in Unity, so they stand still between calls and ignore real time spent
		// inside a frame.
		Time.frameCount++; Time.unscaledDeltaTime = dt; Time.realtimeSinceStartup += dt;
		float scaled = dt * Time.timeScale;
		double end = Time.t + scaled;
		// Fixed steps catch up with no cap, unlike Unity, which limits a frame's game time to
		// Time.maximumDeltaTime: with a fixedDeltaTime of 0.02, a dt of 1 runs all 50 FixedUpdate
		// steps it spans.
		while (Time.fixedDeltaTime > 0 && Time.fixedT + Time.fixedDeltaTime <= end + 1e-6) {
			Time.t = Time.fixedT += Time.fixedDeltaTime; Time.deltaTime = Time.fixedDeltaTime;
			Starts(); Each(M.FixedUpdate);
			Guard(() => Physics.Simulate(Time.fixedDeltaTime));
			Resume(Phase.Fixed);
		}
		Time.t = end; Time.deltaTime = scaled;
		Guard(() => AI.NavMesh.Simulate(scaled));
		Starts(); Each(M.Update);
		Resume(Phase.Update); Invokes();
		Each(M.LateUpdate);
		// OnGUI runs once per frame with only a Repaint event here; Unity also calls it for Layout
		// and for each input event, so OnGUI code that waits for a Layout, mouse or key event
		// never sees one in this stub.
		Event.current = new Event { type = EventType.Repaint }; Each(M.OnGUI); Event.current = null;
		Resume(Phase.EndOfFrame);
		Input.EndFrame();
		Flush(); LoadRequested();
	}
	// everything in the scene destroyed, time back to 0 (prefabs and Resources stay)
	public static void Reset() {
		foreach (var g in objects.ToArray()) if (g.transform.parentT is null) Kill(g);
		objects.Clear(); doomed.Clear(); startQueue.Clear(); routines.Clear(); invokes.Clear();
		sceneRequest = null; loading = false; SceneManager.activeName = ""; Application.isQuitting = false;
		Time.t = Time.fixedT = 0; Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
		Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
	}

	// ---- callbacks ----
	internal enum M { Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy }
	static readonly string[] names = Enum.GetNames(typeof(M));
	static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	// the most derived method of that name, private or public
	static MethodInfo Method(Type t, string name, Func<MethodInfo, bool> fits) {
		for (; t != null; t = t.BaseType) { var m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && fits(x)); if (m != null) return m; }
		return null;
	}
	static MethodInfo[] Methods(Type t) {
		if (!cache.TryGetValue(t, out var a))
			cache[t] = a = names.Select(n => Method(t, n, x => x.GetParameters().Length == 0)).ToArray();
		return a;
	}
	static object Invoke(MethodInfo mi, object target, object[] args) {
		try { return mi.Invoke(target, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		catch (Exception e) { Debug.LogException(e); }
		return null;
	}
	internal static void Call(Component c, M m) {
		var mi = Methods(c.GetType())[(int)m];
		if (mi != null && Invoke(mi, c, null) is IEnumerator e && c is MonoBehaviour mb && mb) mb.StartCoroutine(e);   // IEnumerator Start()
	}
	internal static bool Send(Component c, string name, object arg) {
		var mi = Method(c.GetType(), name, x => x.GetParameters().Length <= 1);
		if (mi != null) Invoke(mi, c, mi.GetParameters().Length == 0 ? null : new[] { arg });
		return mi != null;
	}
	static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;
	static void Each(M m) {
		foreach (var g in objects.ToArray())
			foreach (var c in g.comps.ToArray())
				if (c.started && Methods(c.GetType())[(int)m] != null && !c.destroyed && Enabled(c) && g.activeInHierarchy) Call(c, m);
	}
	static void Starts() {
		while (startQueue.Count > 0) {
			var q = startQueue.ToArray(); startQueue.Clear();
			foreach (var c in q) if (!c.started && c.live && !c.destroyed) { c.started = true; Call(c, M.Start); }
		}
	}
	static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

	// ---- activation: Awake once, OnEnable/OnDisable as the object and component turn on and off ----
	internal static void Wake(GameObject g) {
		if (!g.inScene || loading) return;
		foreach (var c in g.comps.ToArray()) {
			if (c.destroyed || !g.activeInHierarchy) continue;
			if (!c.awoken) { c.awoken = true; Call(c, M.Awake); }
			if (!c.live && Enabled(c) && !c.destroyed && g.activeInHierarchy) { c.live = true; Call(c, M.OnEnable); startQueue.Add(c); }
		}
	}
	static void Sleep(GameObject g) {
		foreach (var c in g.comps.ToArray()) {
			if (c.live) { c.live = false; Call(c, M.OnDisable); }
			if (c is MonoBehaviour mb) StopRoutines(mb);
		}
	}
	internal static void Refresh(GameObject g) { foreach (var x in g.Tree()) if (x.activeInHierarchy) Wake(x); else if (x.inScene) Sleep(x); }
	// a new hierarchy (a clone) comes into the scene, or an object goes out of it (put under a prefab)
	internal static void Enter(GameObject g, bool scene) {
		var all = g.Tree().ToList();
		foreach (var x in all) x.inScene = scene;
		if (!scene) { objects.RemoveAll(all.Contains); return; }
		objects.AddRange(all);
		foreach (var x in all) Wake(x);
	}

	// ---- destruction ----
	internal static void Kill(Object o) {
		if (!o) return;
		if (o is GameObject g) { KillTree(g); g.transform.parentT?.children.Remove(g.transform); }
		else if (o is Component c && !(o is Transform)) { KillComponent(c); c.go.comps.Remove(c); }
		else if (!(o is Component)) o.destroyed = true;
	}
	static void KillTree(GameObject g) {
		foreach (var c in g.comps.ToArray()) KillComponent(c);
		foreach (var ch in g.transform.children.ToArray()) KillTree(ch.gameObject);
		g.destroyed = true;
	}
	static void KillComponent(Component c) {
		if (c.live) { c.live = false; Call(c, M.OnDisable); }
		if (c.awoken) Call(c, M.OnDestroy);
		c.destroyed = true;
		if (c is MonoBehaviour mb) { StopRoutines(mb); invokes.RemoveAll(i => ReferenceEquals(i.owner, mb)); }
	}
	internal static void Prune() => objects.RemoveAll(g => g.destroyed);
	static void Flush() {
		for (;;) {
			var due = doomed.FindAll(d => d.at <= Time.t);
			if (due.Count == 0) break;
			doomed.RemoveAll(d => d.at <= Time.t);
			foreach (var d in due) Kill(d.o);
		}
		Prune();
	}
	internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

	// ---- scenes ----
	internal static AsyncOperation RequestScene(string name, LoadSceneMode mode) {
		var op = new AsyncOperation();
		sceneRequest = (name, mode, op);
		return op;
	}
	static void LoadRequested() {
		if (sceneRequest == null) return;
		var (name, mode, op) = sceneRequest.Value; sceneRequest = null;
		// In Single mode the current scene is killed before the builder runs, so a scene name that
		// no builder knows leaves the scene empty here; Unity logs an error and keeps the current
		// scene.
		if (mode == LoadSceneMode.Single) { foreach (var g in objects.ToArray()) if (g.transform.parentT is null && !g.keep) Kill(g); Prune(); }
		SceneManager.activeName = name;
		loading = true;
		bool built = false;
		try { built = sceneBuilder != null && sceneBuilder(name); }
		catch (Exception e) { Debug.LogException(e); }
		finally { loading = false; }
		if (!built) Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder knows it");
		foreach (var g in objects.ToArray()) Wake(g);
		op.isDone = true;
	}

	// ---- coroutines and Invoke ----
	internal enum Phase { Update, Fixed, EndOfFrame }
	// runs the routine until it yields something to wait for; a yielded IEnumerator runs nested at once
	internal static void Step(Coroutine c) {
		c.frame = Time.frameCount;
		try {
			while (c.stack.Count > 0) {
				var e = c.stack.Peek();
				if (!e.MoveNext()) { c.stack.Pop(); continue; }
				if (e.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = e.Current;
				if (c.wait is WaitForSeconds w) c.until = Time.t + w.seconds;
				return;
			}
		} catch (Exception x) { Debug.LogException(x); }
		c.done = true;
	}
	static bool Due(Coroutine c, Phase p) {
		switch (c.wait) {
			case WaitForFixedUpdate _: return p == Phase.Fixed;
			case WaitForEndOfFrame _: return p == Phase.EndOfFrame;
		}
		if (p != Phase.Update || c.frame == Time.frameCount) return false;
		switch (c.wait) {
			case WaitForSeconds _: return Time.t >= c.until - 1e-6;
			case Coroutine o: return o.done;
			case AsyncOperation op: return op.isDone;
			default: return true;   // null and anything else: the next frame
		}
	}
	static void Resume(Phase p) {
		foreach (var c in routines.ToArray()) if (!c.done && Due(c, p)) Step(c);
		routines.RemoveAll(c => c.done);
	}
	internal static void StopRoutines(MonoBehaviour mb) { foreach (var c in routines) if (ReferenceEquals(c.owner, mb)) c.done = true; }
	static void Invokes() {
		foreach (var i in invokes.ToArray()) {
			if (i.at > Time.t + 1e-6 || !invokes.Contains(i)) continue;
			if (i.every > 0) i.at += i.every; else invokes.Remove(i);
			if (!Send(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
		}
	}
}

public class YieldInstruction {}
public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;
	internal double until;
	internal int frame;
	internal bool done;
}
public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class WaitForFixedUpdate : YieldInstruction {}
public sealed class WaitForEndOfFrame : YieldInstruction {}
public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

public static class Time {
	internal static double t, fixedT;
	public static float time => (float)t;
	public static float deltaTime { get; internal set; }
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static float timeScale { get; set; } = 1f;
	public static float unscaledDeltaTime { get; internal set; }
	public static float realtimeSinceStartup { get; internal set; }
	public static int frameCount { get; internal set; }
}
}
