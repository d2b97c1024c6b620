// Stand-in for the Unity engine: GameObject — its components, tag, layer, activation, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object {
	internal List<Component> comps = new List<Component>();   // comps[0] is the transform
	internal bool inScene, keep;   // keep: DontDestroyOnLoad
	internal Transform tf;

	public GameObject() : this("New Game Object") {}
	public GameObject(string name) : this(name, true) {}
	public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
	internal GameObject(string name, bool scene) {
		this.name = name;
		tf = new Transform { go = this };
		comps.Add(tf);
		if (scene) { inScene = true; EngineLoop.objects.Add(this); }
	}

	public Transform transform => tf;
	public GameObject gameObject => this;
	/// <summary>
	/// Any string is kept as a tag here; Unity throws when a tag that is not defined is set.
	/// </summary>
	public string tag { get; set; } = "Untagged";
	/// <summary>
	/// Any int is kept as the layer here; Unity takes only 0 to 31 and reports an error outside
	/// that range.
	/// </summary>
	public int layer { get; set; }
	public bool CompareTag(string t) => tag == t;
	public bool activeSelf { get; internal set; } = true;
	public bool activeInHierarchy => activeSelf && (tf.parentT is null || tf.parentT.gameObject.activeInHierarchy);
	public void SetActive(bool value) {
		if (activeSelf == value) return;
		activeSelf = value;
		EngineLoop.Refresh(this);
	}
	// this object and all below it
	internal IEnumerable<GameObject> Tree() {
		yield return this;
		foreach (var c in tf.children.ToArray()) foreach (var g in c.gameObject.Tree()) yield return g;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type type) {
		if (typeof(Transform).IsAssignableFrom(type)) {   // a RectTransform takes the Transform's place
			if (!type.IsInstanceOfType(tf)) { var n = (Transform)Activator.CreateInstance(type, true); n.go = this; n.Adopt(tf); comps[0] = tf = n; }
			return tf;
		}
		var c = (Component)Activator.CreateInstance(type, true);
		c.go = this;
		Serial.Fill(c);
		comps.Add(c);
		EngineLoop.Wake(this);
		return c;
	}

	public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var l = new List<T>();
		if (includeInactive || activeInHierarchy) Collect(l, includeInactive);
		return l.ToArray();
	}
	void Collect<T>(List<T> l, bool inactive) {
		l.AddRange(comps.OfType<T>());
		foreach (var c in tf.children) if (inactive || c.gameObject.activeSelf) c.gameObject.Collect(l, inactive);
	}
	public T GetComponentInParent<T>() {
		for (var t = tf; !(t is null); t = t.parentT)
			if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
		return default;
	}

	// messages go to every script of an active object, disabled ones too
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool got = false;
		if (activeInHierarchy) foreach (var c in comps.ToArray()) got |= c is MonoBehaviour && EngineLoop.Send(c, methodName, value);
		if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}
	public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool got = false;
		foreach (var g in Tree()) if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) got |= c is MonoBehaviour && EngineLoop.Send(c, methodName, value);
		if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
	}
	public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

	// Find: an active scene object by name, or by path "a/b" ("/a/b": a is a root)
	public static GameObject Find(string name) {
		bool rooted = name.StartsWith("/");
		var seg = name.TrimStart('/').Split('/');
		return EngineLoop.objects.FirstOrDefault(g => PathIs(g.tf, seg, rooted) && !g.destroyed && g.activeInHierarchy);
	}
	static bool PathIs(Transform t, string[] seg, bool rooted) {
		for (int i = seg.Length - 1; i >= 0; i--, t = t.parentT) if (t is null || t.name != seg[i]) return false;
		return !rooted || t is null;
	}
	public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	/// <summary>
	/// A tag that is not defined gives an empty array here, and FindWithTag gives null, unlike
	/// Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.Active().Where(g => g.tag == tag).ToArray();
}
}
