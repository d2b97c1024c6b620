// Stand-in for the Unity engine: UnityEngine.Object — name, "destroyed equals null", Instantiate (a clone of the
// whole hierarchy, see Serial), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
public class Object {
	static int ids;
	[NonSerialized] internal int id = ++ids;
	[NonSerialized] internal bool destroyed;
	[NonSerialized] string objectName = "";
	public virtual string name { get => objectName; set => objectName = value; }
	public override string ToString() => name + " (" + GetType().FullName + ")";

	// a destroyed object equals null, as in Unity
	public static bool operator ==(Object a, Object b) {
		bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

	public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
	public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, default, default);
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
	public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
	public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

	// the clone is a live scene object (even of a prefab); Awake/OnEnable run once it is placed
	static Object Clone(Object o, Transform parent, bool place, Vector3 pos, Quaternion rot) {
		if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
		var src = o as GameObject ?? (o as Component)?.gameObject;
		if (src is null) { var a = (Object)Serial.Shallow(o); a.id = ++ids; a.name = o.name + "(Clone)"; return a; }
		var map = new Dictionary<Object, Object>();
		var g = Serial.CloneTree(src, map);
		g.name = src.name + "(Clone)";
		var t = g.transform;
		t.parentT = null;
		if (!place && parent is null) { pos = src.transform.position; rot = src.transform.rotation; place = true; }
		if (!(parent is null)) { t.parentT = parent; parent.children.Add(t); }
		if (place) { t.position = pos; t.rotation = rot; }
		EngineLoop.Enter(g, parent is null || parent.gameObject.inScene);
		return map[o];
	}

	/// <summary>
	/// Destroying a Transform does nothing in this stub, because Kill skips Transform components;
	/// Unity refuses it with an error.
	/// </summary>
	public static void Destroy(Object obj, float t = 0f) { if (obj) EngineLoop.doomed.Add((obj, Time.t + t)); }
	public static void DestroyImmediate(Object obj) { EngineLoop.Kill(obj); EngineLoop.Prune(); }
	public static void DontDestroyOnLoad(Object target) {
		var g = target as GameObject ?? (target as Component)?.gameObject;
		// For a child object this stub marks its root as kept; Unity's DontDestroyOnLoad works
		// only on root objects and warns when it is given a child.
		if (g) g.transform.root.gameObject.keep = true;
	}

	// objects on active scene objects (disabled components too), as Unity's FindObjectsOfType
	public static Object[] FindObjectsOfType(Type type) {
		var l = new List<Object>();
		foreach (var g in EngineLoop.Active())
			if (type.IsInstanceOfType(g)) l.Add(g);
			else l.AddRange(g.comps.Where(type.IsInstanceOfType));
		var a = Array.CreateInstance(type, l.Count);
		Array.Copy(l.ToArray(), a, l.Count);
		return (Object[])a;
	}
	public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}
}
