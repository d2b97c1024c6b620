// Stand-in for the Unity engine: the serializer's part. Which fields Unity keeps (all state of engine types;
// public or [SerializeField] fields of serializable type in scripts), their fill with empty values on
// AddComponent, and their copy for Instantiate (arrays, lists, dictionaries and plain objects deep, references into the
// cloned hierarchy pointed at the clone). Fields marked [NonSerialized] are neither filled nor copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
public sealed class SerializeField : Attribute {}
public sealed class HideInInspector : Attribute {}

internal static class Serial {
	static readonly Assembly engine = typeof(Object).Assembly;
	static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
	static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static FieldInfo[] Fields(Type type) {
		if (cache.TryGetValue(type, out var r)) return r;
		var l = new List<FieldInfo>();
		for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			foreach (var f in t.GetFields(Declared))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))) l.Add(f);
		return cache[type] = l.ToArray();
	}
	static bool Kept(Type t) => t.IsArray ? t.GetArrayRank() == 1 && Element(t.GetElementType())
		: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Element(t.GetGenericArguments()[0]) : Element(t);
	static bool Element(Type t) => !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && (t.IsPrimitive || t.IsEnum || t == typeof(string)
		|| typeof(Object).IsAssignableFrom(t) || t.Assembly == engine
		|| !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
	static bool Plain(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && Element(t);

	// null strings, arrays, lists and plain serializable objects in a script become empty ones
	internal static void Fill(object o, int depth = 0) {
		if (depth > 7) return;
		foreach (var f in Fields(o.GetType())) {
			var t = f.FieldType;
			if (f.DeclaringType.Assembly == engine || f.GetValue(o) != null) continue;
			object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || Plain(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
				? Activator.CreateInstance(t) : null;
			if (v == null) continue;
			if (Plain(t)) Fill(v, depth + 1);
			f.SetValue(o, v);
		}
	}

	internal static object Shallow(object o) => memberwise.Invoke(o, null);

	// new objects and components for g and all below it (map: original -> copy), then every field copied
	internal static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map) {
		var root = Shell(g, map);
		foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
			if (kv.Key is Component c) foreach (var f in Fields(c.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(c), map));
		return root;
	}
	static GameObject Shell(GameObject g, Dictionary<Object, Object> map) {
		var n = new GameObject(g.name, false) { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
		map[g] = n;
		n.comps.Clear();
		foreach (var c in g.comps) { var k = (Component)Activator.CreateInstance(c.GetType(), true); map[c] = k; n.comps.Add(k); }
		n.tf = (Transform)n.comps[0];
		foreach (var ch in g.transform.children) Shell(ch.gameObject, map);
		return n;
	}
	static object Copy(object v, Dictionary<Object, Object> map) {
		switch (v) {
			case null: return null;
			case Object o: return map.TryGetValue(o, out var m) ? m : o;
			case Array a when a.Rank == 1:
				var r = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Copy(e, map));
				return n;
			case IDictionary d:   // engine state (an animator's parameters)
				var nd = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) nd[e.Key] = Copy(e.Value, map);
				return nd;
		}
		if (!Plain(v.GetType())) return v;
		var c = Shallow(v);
		foreach (var f in Fields(v.GetType())) f.SetValue(c, Copy(f.GetValue(v), map));
		return c;
	}
}
}
