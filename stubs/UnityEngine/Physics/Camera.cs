// Stand-in for the Unity engine: Camera (perspective or orthographic projection onto its rect of the Screen) and Screen.
namespace UnityEngine {
public static class Screen {
	public static int width => 1920;
	public static int height => 1080;
}

public class Camera : Behaviour {
	public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
	public bool orthographic;
	public Rect rect = new Rect(0, 0, 1, 1);
	public int pixelWidth => (int)(rect.width * Screen.width);
	public int pixelHeight => (int)(rect.height * Screen.height);
	public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1;

	// the enabled camera tagged MainCamera, else the first enabled camera
	public static Camera main { get {
		Camera first = null;
		foreach (var go in EngineLoop.SceneObjects)
			if (go && go.activeInHierarchy)
				foreach (var c in go.GetComponents<Camera>()) {
					if (!c.enabled) continue;
					if (go.CompareTag("MainCamera")) return c;
					if (!first) first = c;
				}
		return first;
	} }

	// half extents of the view at distance 1 (perspective) or in world units (orthographic)
	Vector2 Half() {
		float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector2(h * aspect, h);
	}
	public Vector3 WorldToViewportPoint(Vector3 p) {
		var l = Quaternion.Inverse(transform.rotation) * (p - transform.position); var h = Half();
		float k = orthographic ? 1 : l.z;
		return new Vector3(0.5f + 0.5f * l.x / (h.x * k), 0.5f + 0.5f * l.y / (h.y * k), l.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 p) {
		var v = WorldToViewportPoint(p);
		return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
	}
	// from the near plane through the screen point
	public Ray ScreenPointToRay(Vector3 s) {
		float nx = ((s.x - rect.x * Screen.width) / pixelWidth) * 2 - 1, ny = ((s.y - rect.y * Screen.height) / pixelHeight) * 2 - 1;
		var h = Half(); var q = transform.rotation;
		if (orthographic) return new Ray(transform.position + q * new Vector3(nx * h.x, ny * h.y, nearClipPlane), q * Vector3.forward);
		var d = new Vector3(nx * h.x, ny * h.y, 1);
		return new Ray(transform.position + q * (d * nearClipPlane), q * d);
	}
}
}
