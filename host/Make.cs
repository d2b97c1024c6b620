using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The pieces the scenes and prefabs are built from: objects, UI elements, field values, blank art.
public static class Make
{
	// A GameObject at localPos under parent, with tag and layer (the parent's layer when not given).
	public static GameObject Go(string name, Transform parent = null, Vector3 localPos = default, string tag = null, int layer = -1)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = localPos;
		if (tag != null)
			go.tag = tag;
		go.layer = layer >= 0 ? layer : parent ? parent.gameObject.layer : 0;
		return go;
	}

	public static T Go<T>(string name, Transform parent = null, Vector3 localPos = default, string tag = null, int layer = -1) where T : Component
	{
		return Add<T>(Go(name, parent, localPos, tag, layer));
	}

	// The component T of go, added if missing; a renderer comes with a blank material, as a prefab's has one.
	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		if (c is Renderer r && r.materials.Length == 0)
			r.materials = new[] { Art<Material>("Materials/Blank") };
		return c;
	}

	// A progress bar: its frame, background and bar, and the text it may write.
	public static ProgressBar Bar(string name, Transform parent, float x = 0, float y = 0)
	{
		ProgressBar b = Ui<ProgressBar>(name, parent, x, y);
		b.frame = Ui("Frame", b.transform).transform;
		b.backGround = Ui("BackGround", b.transform).transform;
		b.bar = Ui("Bar", b.transform).transform;
		b.barText = Txt("BarText", b.transform);
		return b;
	}

	// A UI element (layer 5) at (x, y) pixels from its parent's centre.
	public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 30)
	{
		GameObject go = Go(name, parent, new Vector3(x, y, 0), null, 5);
		Add<RectTransform>(go).sizeDelta = new Vector2(width, height);
		return go;
	}

	public static T Ui<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		return Add<T>(Ui(name, parent, x, y));
	}

	public static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		Text t = Ui<Text>(name, parent, x, y);
		t.text = text;
		return t;
	}

	// A clickable button: Image, Button with its listener, Animator, and a label child "Text".
	public static Button Btn(string name, Transform parent, UnityAction onClick, string label = "", float x = 0, float y = 0)
	{
		GameObject go = Ui(name, parent, x, y);
		Add<Image>(go);
		Add<Animator>(go);
		Button b = Add<Button>(go);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		if (label != "")
			Txt(name + "Label", go.transform, label);
		return b;
	}

	// The label a button was made with.
	public static Text Label(Button b)
	{
		return b.transform.Find(b.name + "Label").GetComponent<Text>();
	}

	// Blank art of type T (sprite, texture, clip, material) as Resources gives it.
	public static T Art<T>(string name = "blank") where T : Object
	{
		return Resources.Load(name, typeof(T)) as T;
	}

	public static T[] Arts<T>(int n) where T : Object
	{
		return Enumerable.Range(0, n).Select(i => Art<T>()).ToArray();
	}

	// A sound clip lasting that many seconds (a blank one lasts none: over as soon as it starts).
	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	// Sets fields (public or serialized private) by name: Set(c, "name1", value1, "name2", value2, ...).
	public static T Set<T>(T o, params object[] nameValues)
	{
		for (int i = 0; i < nameValues.Length; i += 2)
			Field(o.GetType(), (string)nameValues[i]).SetValue(o, nameValues[i + 1]);
		return o;
	}

	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null)
				return f;
		}
		throw new MissingFieldException(name);
	}

	// Gives each unset serialized field of c that holds a scene part (a GameObject, an engine component, a
	// progress bar or time board) a child object named after the field, carrying that part; arrays and lists
	// of parts get n of them. Art and references to other game objects stay as they are.
	public static void Fill(Component c, int n = 0)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false))
					continue;
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (IsPart(ft))
				{
					if (v == null || (v is Object o && !o))
						f.SetValue(c, Part(c.transform, f.Name, ft));
				}
				else if (n > 0 && ft.IsArray && IsPart(ft.GetElementType()) && (v == null || ((Array)v).Length == 0))
				{
					Array a = Array.CreateInstance(ft.GetElementType(), n);
					for (int i = 0; i < n; i++)
						a.SetValue(Part(c.transform, f.Name + (i + 1), ft.GetElementType()), i);
					f.SetValue(c, a);
				}
				else if (n > 0 && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsPart(ft.GetGenericArguments()[0]) && (v == null || ((IList)v).Count == 0))
				{
					IList l = (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < n; i++)
						l.Add(Part(c.transform, f.Name + (i + 1), ft.GetGenericArguments()[0]));
					f.SetValue(c, l);
				}
			}
	}

	static bool IsPart(Type t)
	{
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
			&& (t.Assembly == typeof(GameObject).Assembly && !t.Name.StartsWith("SteamVR") || t == typeof(ProgressBar) || t == typeof(TimeWriter));
	}

	static object Part(Transform parent, string name, Type t)
	{
		if (t == typeof(ProgressBar))
			return Bar(name, parent);
		bool ui = parent.gameObject.layer == 5;
		GameObject go = ui ? Ui(name, parent) : Go(name, parent);
		if (t == typeof(GameObject))
			return go;
		if (t == typeof(Transform) || t == typeof(RectTransform))
			return t == typeof(RectTransform) ? Add<RectTransform>(go) : go.transform;
		if (t == typeof(TimeWriter))
			Add<Text>(go);
		return go.AddComponent(t);
	}
}
