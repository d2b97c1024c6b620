// Stand-in for the Unity engine: Rect, Ray, Bounds and LayerMask.
using System;
using System.Globalization;

namespace UnityEngine {
public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) {}
	public static Rect zero => new Rect(0, 0, 0, 0);
	public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
	public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
	public Vector2 center { get => new Vector2(x + width / 2f, y + height / 2f); set { x = value.x - width / 2f; y = value.y - height / 2f; } }
	/// <summary>
	/// A negative width or height swaps the edges here, so Contains still works; in Unity xMin is x
	/// and xMax is x + width whatever the sign, and all four have setters.
	/// </summary>
	public float xMin => Math.Min(x, x + width);
	public float xMax => Math.Max(x, x + width);
	public float yMin => Math.Min(y, y + height);
	public float yMax => Math.Max(y, y + height);
	public Vector2 min => new Vector2(xMin, yMin);
	public Vector2 max => new Vector2(xMax, yMax);
	public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
	public bool Contains(Vector3 p) => Contains((Vector2)p);
	public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
	public static bool operator !=(Rect a, Rect b) => !(a == b);
	public override bool Equals(object o) => o is Rect r && this == r;
	public override int GetHashCode() => HashCode.Combine(x, y, width, height);
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
}

public struct Ray {
	Vector3 o, d;
	public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
	public Vector3 origin { get => o; set => o = value; }
	public Vector3 direction { get => d; set => d = value.normalized; }
	public Vector3 GetPoint(float distance) => o + d * distance;
	public override string ToString() => string.Format("Origin: {0}, Dir: {1}", o, d);
}

public struct Bounds {
	public Vector3 center, extents;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
	public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
	public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
	public Vector3 max { get => center + extents; set => SetMinMax(min, value); }
	public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
	public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
	public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
	public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
	public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
	public override string ToString() => string.Format("Center: {0}, Extents: {1}", center, extents);
}

public struct LayerMask {
	// Unity's built-in layer names; the game's own layers are used by number.
	static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
	int mask;
	public int value { get => mask; set => mask = value; }
	public static implicit operator int(LayerMask m) => m.mask;
	public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
	/// <summary>
	/// Any name outside this built-in list gives -1, even a layer the project defines, which
	/// Unity's NameToLayer would find.
	/// </summary>
	public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name);
}
}
