// Stand-in for the Unity engine: Input (keyboard and mouse, fed by the host each frame) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine {
public static class Input {
	static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	static Vector3 mouse, frameStartMouse;
	static float scroll;

	public static Vector3 mousePosition => mouse;
	public static bool GetKey(KeyCode k) => held.Contains(k);
	public static bool GetKeyDown(KeyCode k) => down.Contains(k);
	public static bool GetKeyUp(KeyCode k) => up.Contains(k);
	/// <summary>
	/// Spaces are dropped and the name is matched to KeyCode ignoring case, so Unity's "up",
	/// "down", "left", "right" and keypad names such as "[1]" match no member and Enum.Parse
	/// throws, where Unity accepts them.
	/// </summary>
	public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
	public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
	public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
	public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
	// an axis the host set; else the wheel this frame, or the mouse move this frame (0.1 per pixel, Unity's sensitivity)
	public static float GetAxis(string name) {
		if (axes.TryGetValue(name, out float v)) return v;
		switch (name) {
			case "Mouse ScrollWheel": return scroll;
			case "Mouse X": return (mouse.x - frameStartMouse.x) * 0.1f;
			case "Mouse Y": return (mouse.y - frameStartMouse.y) * 0.1f;
			// Any other name, Unity's default Horizontal and Vertical included unless the host
			// sets them, gives 0 here; Unity throws for an axis its input manager lacks.
			default: return 0f;
		}
	}
	// Unity's key names: "a", "1", "space", "left shift", "f1" ...
	static KeyCode Key(string name) => name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0')
		: (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true);

	// feeding, from the host
	public static void SetKey(KeyCode k, bool isDown) {
		if (isDown) { if (held.Add(k)) down.Add(k); }
		else if (held.Remove(k)) up.Add(k);
	}
	public static void SetMouseButton(int b, bool isDown) => SetKey(KeyCode.Mouse0 + b, isDown);
	public static void SetMousePosition(Vector3 p) => mouse = p;
	public static void SetScroll(float s) => scroll = s;
	public static void SetAxis(string name, float v) => axes[name] = v;
	public static void EndFrame() { down.Clear(); up.Clear(); scroll = 0; frameStartMouse = mouse; }
}

public enum KeyCode {
	None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
	Exclaim, DoubleQuote, Hash, Dollar, Percent, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
	Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	Colon, Semicolon, Less, Equals, Greater, Question, At,
	LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
	A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	LeftCurlyBracket, Pipe, RightCurlyBracket, Tilde, Delete,
	Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
	KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
	UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
	F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
	Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
	RightCommand, LeftCommand, LeftWindows, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
	Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
}
}
