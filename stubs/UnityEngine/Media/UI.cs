// Stand-in for the Unity engine: the uGUI (Canvas, RectTransform, UnityEngine.UI), UnityEvent and the
// pointer handler interfaces. Components hold their values (a Slider's kept between 0 and maxValue);
// a Button's onClick calls its listeners when the host clicks it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
public class Canvas : Behaviour {}

public class RectTransform : Transform {
	public Vector2 sizeDelta, pivot = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// This is built from sizeDelta and pivot only; Unity also widens it by the spread of the
	/// anchors.
	/// </summary>
	public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
}
}

namespace UnityEngine.UI {
public class Graphic : Behaviour { public Color color = Color.white; }
public class Text : Graphic { public string text = ""; }
public class Image : Graphic {
	public Sprite sprite;
	Sprite overridden;
	public Sprite overrideSprite { get => overridden != null ? overridden : sprite; set => overridden = value; }
}
public class RawImage : Graphic {
	public Texture texture;
	public Rect uvRect = new Rect(0, 0, 1, 1);
}

public struct ColorBlock { public Color normalColor, highlightedColor, pressedColor; }

public class Selectable : Behaviour {
	public ColorBlock colors = new ColorBlock { normalColor = Color.white,
		highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f) };
	public Animator animator => GetComponent<Animator>();
}

public class Button : Selectable {
	[Serializable] public class ButtonClickedEvent : Events.UnityEvent {}
	public ButtonClickedEvent onClick = new ButtonClickedEvent();
}

public class Slider : Selectable {
	float current, max = 1f;
	public float maxValue { get => max; set { max = value; this.value = current; } }
	/// <summary>
	/// The value is clamped to 0..maxValue, with no minValue and no onValueChanged call, unlike
	/// Unity's Slider.
	/// </summary>
	public float value { get => current; set => current = value < 0 ? 0 : value > max ? max : value; }
}
}

namespace UnityEngine.Events {
public delegate void UnityAction();

[Serializable] public class UnityEvent {
	readonly List<UnityAction> calls = new List<UnityAction>();
	public void AddListener(UnityAction call) => calls.Add(call);
	public void Invoke() { foreach (var c in calls.ToArray()) c(); }
}
}

namespace UnityEngine.EventSystems {
public class EventSystem : Behaviour {}
public class PointerEventData { public PointerEventData(EventSystem eventSystem) {} }
public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
