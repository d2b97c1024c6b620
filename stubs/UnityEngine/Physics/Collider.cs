// Stand-in for the Unity engine: colliders as world-space boxes and capsules (a sphere is a capsule of no length).
using System;

namespace UnityEngine {
public class Collider : Component {
	bool on = true;
	public bool enabled { get => on; set { if (value && !on) Renew(); on = value; } }
	internal virtual void Renew() {}
	public bool isTrigger;
	internal static int made; public Collider() { made++; }
	public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	// world shape: a box (c, q, h half extents) or, when r >= 0, a capsule of segment a-b and radius r
	internal struct Shape { public Vector3 c, h, a, b; public Quaternion q; public float r; }
	internal virtual Shape GetShape() => Box(Vector3.zero, Vector3.one);
	internal Shape Box(Vector3 center, Vector3 size) {
		var t = transform; Vector3 ls = t.lossyScale, s = Vector3.Scale(size, ls); var q = t.rotation;
		return new Shape { c = t.position + q * Vector3.Scale(center, ls), q = q, h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f, r = -1 };
	}
	internal Shape Capsule(Vector3 center, float radius, float height, int dir) {
		var t = transform; var ls = t.lossyScale; var q = t.rotation; float rs = 0, hs = Math.Abs(ls[dir]);
		for (int i = 0; i < 3; i++) if (i != dir) rs = Math.Max(rs, Math.Abs(ls[i]));
		var e = Vector3.zero; e[dir] = 1;
		float r = radius * rs, half = Math.Max(height * hs * 0.5f - r, 0);
		Vector3 c = t.position + q * Vector3.Scale(center, ls), d = q * e * half;
		return new Shape { c = c, a = c - d, b = c + d, r = r };
	}

	public Bounds bounds => BoundsOf(GetShape());
	internal static Bounds BoundsOf(Shape s) {
		if (s.r >= 0) { var d = s.b - s.a; return new Bounds((s.a + s.b) * 0.5f, new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z)) + Vector3.one * (2 * s.r)); }
		// extents: |rotation matrix| times the half extents
		float x = s.q.x, y = s.q.y, z = s.q.z, w = s.q.w, hx = s.h.x, hy = s.h.y, hz = s.h.z;
		var ext = new Vector3(
			Math.Abs(1 - 2 * (y * y + z * z)) * hx + Math.Abs(2 * (x * y - w * z)) * hy + Math.Abs(2 * (x * z + w * y)) * hz,
			Math.Abs(2 * (x * y + w * z)) * hx + Math.Abs(1 - 2 * (x * x + z * z)) * hy + Math.Abs(2 * (y * z - w * x)) * hz,
			Math.Abs(2 * (x * z - w * y)) * hx + Math.Abs(2 * (y * z + w * x)) * hy + Math.Abs(1 - 2 * (x * x + y * y)) * hz);
		return new Bounds(s.c, ext * 2);
	}

	// nearest point of the collider to p (p itself when inside)
	public Vector3 ClosestPoint(Vector3 p) => Closest(GetShape(), p);
	internal static Vector3 Closest(Shape s, Vector3 p) {
		if (s.r < 0) {
			var l = Quaternion.Inverse(s.q) * (p - s.c);
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -s.h[i], s.h[i]);
			return s.c + s.q * l;
		}
		var k = OnSegment(s.a, s.b, p); var d = p - k;
		return d.magnitude <= s.r ? p : k + d.normalized * s.r;
	}
	internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p) {
		var ab = b - a; float l = ab.sqrMagnitude;
		return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
	}

	// first hit of a ray (unit direction) from outside the shape; a ray starting inside does not hit, as in Unity
	internal static bool Ray(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n) {
		t = 0; n = Vector3.zero;
		if (s.r < 0) {
			var iq = Quaternion.Inverse(s.q); Vector3 lo = iq * (o - s.c), ld = iq * d;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > s.h[i]) return false; continue; }
				float t1 = (-s.h[i] - lo[i]) / ld[i], t2 = (s.h[i] - lo[i]) / ld[i];
				if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = ld[i] > 0 ? -1 : 1; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0) return false;
			var e = Vector3.zero; e[axis] = sign; t = tmin; n = s.q * e; return true;
		}
		if ((OnSegment(s.a, s.b, o) - o).magnitude < s.r) return false;
		bool hit = false; t = float.PositiveInfinity;
		foreach (var c in new[] { s.a, s.b }) {   // end spheres
			var oc = o - c; float bq = Vector3.Dot(oc, d), disc = bq * bq - (oc.sqrMagnitude - s.r * s.r);
			if (disc < 0) continue;
			float ti = -bq - (float)Math.Sqrt(disc);
			if (ti >= 0 && ti < t) { t = ti; n = (o + d * ti - c).normalized; hit = true; }
		}
		var ab = s.b - s.a; float L = ab.magnitude;
		if (L > 1e-6f) {   // side of the cylinder
			var u = ab / L; var ao = o - s.a;
			Vector3 dp = d - u * Vector3.Dot(d, u), op = ao - u * Vector3.Dot(ao, u);
			float qa = dp.sqrMagnitude, qb = 2 * Vector3.Dot(op, dp), disc = qb * qb - 4 * qa * (op.sqrMagnitude - s.r * s.r);
			if (qa > 1e-12f && disc >= 0) {
				float ti = (-qb - (float)Math.Sqrt(disc)) / (2 * qa), along = Vector3.Dot(ao + d * ti, u);
				if (ti >= 0 && ti < t && along >= 0 && along <= L) { t = ti; n = (op + dp * ti).normalized; hit = true; }
			}
		}
		return hit;
	}

	// two convex shapes touch: alternate nearest points between them until they meet
	internal static bool Overlap(Shape x, Shape y) {
		Vector3 q = y.r < 0 ? y.c : (y.a + y.b) * 0.5f, p = q;
		for (int i = 0; i < 16; i++) {
			p = Closest(x, q); var q2 = Closest(y, p);
			if ((p - q2).sqrMagnitude < 1e-6f) return true;
			if ((q2 - q).sqrMagnitude < 1e-10f) return false;
			q = q2;
		}
		return false;
	}
}

public class BoxCollider : Collider {
	public Vector3 center, size = Vector3.one;
	internal override Shape GetShape() => Box(center, size);
}
public class SphereCollider : Collider {
	public Vector3 center; public float radius = 0.5f;
	internal override Shape GetShape() => Capsule(center, radius, 0, 1);
}
public class CapsuleCollider : Collider {
	public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
	internal override Shape GetShape() => Capsule(center, radius, height, direction);
}
// a mesh collider is taken as its transform's unit box
public class MeshCollider : Collider { public bool convex; }
// a wheel: a sphere of its radius at its centre; it carries its rigidbody over the ground (see Physics.Simulate)
public class WheelCollider : Collider {
	public Vector3 center; public float radius = 0.5f, motorTorque, brakeTorque, steerAngle;
	internal bool grounded;
	internal override void Renew() { motorTorque = brakeTorque = 0; }   // a wheel enabled again is made afresh
	internal override Shape GetShape() => Capsule(center, radius, 0, 1);
	public bool GetGroundHit(out WheelHit h) { h = default; return grounded; }   // tyres do not slip
	public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
		pos = transform.position + transform.rotation * center;
		quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
	}
}
public struct WheelHit { public float forwardSlip, sidewaysSlip; }
}
