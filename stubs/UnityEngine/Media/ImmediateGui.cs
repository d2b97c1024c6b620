// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUIStyle, GUIUtility, Event), GL and Graphics
// drawing, and the cursor. Drawing calls draw nothing; settings hold their values.
namespace UnityEngine {
public static class GUI {
	public static Color color = Color.white;
	public static void DrawTexture(Rect position, Texture image) {}
	public static void Box(Rect position, string text, GUIStyle style) {}
}

public static class GUIUtility {
	public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {}
}

public class GUIStyle {
	public GUIStyleState normal = new GUIStyleState();
	public RectOffset border = new RectOffset();
}
public class GUIStyleState { public Texture2D background; }
public class RectOffset { public int left, right, top, bottom; }

public static class Graphics {
	public static void DrawTexture(Rect screenRect, Texture texture, Material mat) {}
}

public static class GL {
	public const int QUADS = 7;
	public static void PushMatrix() {}
	public static void PopMatrix() {}
	public static void LoadPixelMatrix() {}
	public static void Begin(int mode) {}
	public static void End() {}
	public static void Color(Color c) {}
	public static void Vertex(Vector3 v) {}
}

public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
// Event.current is set by the frame loop while OnGUI runs
public class Event {
	public static Event current { get; set; }
	public EventType type { get; set; }
}

public static class Cursor {
	public static bool visible = true;
}
}
