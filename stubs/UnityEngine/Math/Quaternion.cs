// Stand-in for the Unity engine: Quaternion (degrees; Euler order Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine {
public struct Quaternion {
	public const float kEpsilon = 1e-6f;
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	public Quaternion normalized => Normalize(this);
	public void Normalize() { this = Normalize(this); }

	public static Quaternion Normalize(Quaternion q) {
		float m = (float)Math.Sqrt(Dot(q, q));
		return m < Mathf.Epsilon ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}
	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static float Angle(Quaternion a, Quaternion b) {
		float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
		return d > 1f - kEpsilon ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
	}
	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized; float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public Vector3 eulerAngles {
		get {
			// rotation matrix entries of R = Ry * Rx * Rz
			float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
			float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
			float ax = (float)Math.Atan2(-m12, Math.Sqrt(m10 * m10 + m11 * m11)), ay, az;
			if (Math.Abs(m12) < 0.9999f) { ay = (float)Math.Atan2(m02, m22); az = (float)Math.Atan2(m10, m11); }
			else { ay = (float)Math.Atan2(-m20, m00); az = 0f; }
			return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
		}
		set { this = Euler(value); }
	}
	static float Wrap(float a) { a %= 360f; if (a < 0f) a += 360f; return a >= 360f ? 0f : a + 0f; }

	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		Vector3 f = forward.normalized;
		// A forward that normalizes to zero returns identity silently here; Unity also returns
		// identity but logs "Look rotation viewing vector is zero".
		if (f == Vector3.zero) return identity;
		Vector3 r = Vector3.Cross(upwards, f).normalized;
		if (r == Vector3.zero) return FromToRotation(Vector3.forward, f);
		Vector3 u = Vector3.Cross(f, r);
		// quaternion from the rotation matrix with columns r, u, f
		float tr = r.x + u.y + f.z; Quaternion q;
		if (tr > 0f) { float s = (float)Math.Sqrt(tr + 1f) * 2f; q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s); }
		else if (r.x > u.y && r.x > f.z) { float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f; q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
		else if (u.y > f.z) { float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f; q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
		else { float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f; q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s); }
		return Normalize(q);
	}
	public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
		Vector3 axis = Vector3.Cross(from, to); float angle = Vector3.Angle(from, to);
		if (axis.sqrMagnitude < 1e-12f) {
			if (angle < 90f) return identity;
			axis = Vector3.Cross(from, Vector3.right);
			if (axis.sqrMagnitude < 1e-12f) axis = Vector3.Cross(from, Vector3.up);
		}
		return AngleAxis(angle, axis);
	}
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
	public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t) {
		if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
		return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
	}
	public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
		float d = Dot(a, b);
		if (d < 0f) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		if (d > 0.9995f) return LerpUnclamped(a, b, t);
		float th = (float)Math.Acos(d), s = (float)Math.Sin(th), wa = (float)Math.Sin((1f - t) * th) / s, wb = (float)Math.Sin(t * th) / s;
		return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
	}
	public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
		float angle = Angle(from, to);
		return angle == 0f ? to : SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		// v + 2w(q×v) + 2 q×(q×v)
		Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - kEpsilon;
	public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
	public override bool Equals(object o) => o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
	public override int GetHashCode() => HashCode.Combine(x, y, z, w);
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
}
}
