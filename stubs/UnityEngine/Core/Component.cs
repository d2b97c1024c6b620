// Stand-in for the Unity engine: Component, Behaviour (enabled) and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine {
public class Component : Object {
	internal GameObject go;
	[NonSerialized] internal bool awoken, live, started;   // Awake run; OnEnable run (no OnDisable since); Start run
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public string tag { get => go.tag; set => go.tag = value; }
	/// <summary>
	/// CompareTag just compares strings here, so a tag that is not defined gives false; Unity
	/// treats a tag that is not defined as an error.
	/// </summary>
	public bool CompareTag(string tag) => go.tag == tag;
	public T GetComponent<T>() => go.GetComponent<T>();
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
	public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
}

public class Behaviour : Component {
	bool on = true;
	public bool enabled {
		get => on;
		set {
			if (on == value) return;
			on = value;
			if (value) EngineLoop.Wake(go);
			else if (live) { live = false; EngineLoop.Call(this, EngineLoop.M.OnDisable); }
		}
	}
	public bool isActiveAndEnabled => on && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour {
	// runs to its first yield at once; then resumed by the frame loop (see EngineLoop.Resume)
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
		var c = new Coroutine { owner = this };
		c.stack.Push(routine);
		EngineLoop.routines.Add(c);
		EngineLoop.Step(c);
		return c;
	}

	public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
	public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.t + time, every = repeatRate });
}
}
