// Stand-in for the Unity engine: Physics queries over the live scene's colliders, and the fixed step
// (rigidbodies integrated and rested on the ground under them, wheels driving, trigger messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

public struct RaycastHit {
	public Vector3 point, normal; public float distance; public Collider collider;
	public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
	public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;
}

public static class Physics {
	public const int DefaultRaycastLayers = -5, AllLayers = -1;
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	public static bool queriesHitTriggers = true;

	// enabled colliders (wheels aside) on active objects of the live scene; the scene's colliders are
	// gathered again when time moves, an object comes into the scene or a collider is made
	static List<Collider> all = new List<Collider>(); static object key;
	internal static List<Collider> Live() {
		var o = EngineLoop.objects;
		var k = (Time.frameCount, Time.t, o.Count, o.Count > 0 ? o[o.Count - 1] : null, Collider.made);
		if (!k.Equals(key)) { key = k; all = new List<Collider>(); foreach (var go in o) all.AddRange(go.GetComponents<Collider>()); }
		var l = new List<Collider>();
		foreach (var c in all) if (c && c.enabled && !(c is WheelCollider) && c.gameObject.activeInHierarchy) l.Add(c);
		return l;
	}
	static bool Pass(Collider c, int mask, QueryTriggerInteraction q) =>
		((1 << c.gameObject.layer) & mask) != 0 && !(c.isTrigger && (q == QueryTriggerInteraction.Ignore || q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers));

	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
		Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, q);
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) {
		hit = default;
		foreach (var h in RaycastAll(origin, direction, maxDistance, layerMask, q)) if (!hit.collider || h.distance < hit.distance) hit = h;
		return hit.collider;
	}
	public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
		RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, q);
	public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) {
		var l = new List<RaycastHit>(); var d = direction.normalized;
		if (d != Vector3.zero)
			foreach (var c in Live())
				if (Pass(c, layerMask, q) && Collider.Ray(c.GetShape(), origin, d, out float t, out Vector3 n) && t <= maxDistance)
					l.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
		return l.ToArray();
	}

	public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) {
		var l = new List<Collider>();
		foreach (var c in Live()) if (Pass(c, layerMask, q) && (c.ClosestPoint(position) - position).magnitude <= radius) l.Add(c);
		return l.ToArray();
	}

	// ---- the fixed step ----
	class PairEq : IEqualityComparer<(Collider, Collider)> {
		public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
			ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2) || ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);
		public int GetHashCode((Collider, Collider) p) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
	}
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairEq());

	// the colliders with their world shapes, bounds and rigidbodies, taken once for a pass
	class Snap {
		public List<Collider> cs; public Collider.Shape[] shapes; public Vector3[] lo, hi; public Rigidbody[] rbs;
		public Snap(List<Collider> l) {
			int n = l.Count; cs = l; shapes = new Collider.Shape[n]; lo = new Vector3[n]; hi = new Vector3[n]; rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { var b = Collider.BoundsOf(shapes[i] = l[i].GetShape()); lo[i] = b.min; hi[i] = b.max; rbs[i] = l[i].attachedRigidbody; }
		}
		public bool Meet(int i, int j) => lo[i].x <= hi[j].x && hi[i].x >= lo[j].x && lo[i].y <= hi[j].y && hi[i].y >= lo[j].y && lo[i].z <= hi[j].z && hi[i].z >= lo[j].z;
	}

	internal static void Simulate(float dt) {
		var live = Live(); var o = EngineLoop.objects; Snap before = null;
		for (int i = 0; i < o.Count; i++) {
			var rb = o[i].GetComponent<Rigidbody>();
			if (rb && o[i].activeInHierarchy) Step(rb, dt, () => before ?? (before = new Snap(live)));
		}
		Triggers(live);
	}

	static void Step(Rigidbody rb, float dt, Func<Snap> snap) {
		rb.velocity += (rb.acc + (rb.useGravity ? gravity : Vector3.zero)) * dt + rb.dv;
		rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
		var w = (rb.angularVelocity + rb.angAcc * dt + rb.dw) * Mathf.Clamp01(1 - rb.angularDrag * dt);
		rb.angularVelocity = Vector3.ClampMagnitude(w, rb.maxAngularVelocity);
		rb.acc = rb.dv = rb.angAcc = rb.dw = Vector3.zero;
		if (rb.isKinematic) { rb.velocity = rb.angularVelocity = Vector3.zero; return; }
		var t = rb.transform;
		// rest on the highest solid collider under the body's own solid colliders: the still world or a kinematic body,
		// never a part of itself nor another moving body (bodies do not meet each other; resting on one that moves with
		// or under it would lift both step after step)
		var wheels = new List<WheelCollider>(); Bounds b = default; bool any = false;
		foreach (var c in rb.GetComponentsInChildren<Collider>())
			if (c.enabled && !c.isTrigger && c.attachedRigidbody == rb) {
				if (any) b.Encapsulate(c.bounds); else b = c.bounds;
				any = true; if (c is WheelCollider wc) wheels.Add(wc);
			}
		bool grounded = false;
		if (any) {
			// Only the vertical line down through the centre of the body's bounds is tested, so
			// the body rests on whatever lies under that one point and nothing ever pushes it
			// sideways, unlike Unity, whose contacts would also stop it against walls, edges and
			// slopes beside it.
			var s = snap(); Vector3 top = new Vector3(b.center.x, b.max.y, b.center.z); float ground = float.NegativeInfinity;
			for (int j = 0; j < s.cs.Count; j++) {
				Vector3 l = s.lo[j], h = s.hi[j];
				if (l.y > top.y || top.x < l.x || top.x > h.x || top.z < l.z || top.z > h.z || s.cs[j].isTrigger || s.rbs[j] && !s.rbs[j].isKinematic || s.cs[j].transform.IsChildOf(t)) continue;
				if (Collider.Ray(s.shapes[j], top, Vector3.down, out float d, out _)) ground = Math.Max(ground, top.y - d);
			}
			float gap = b.min.y - ground;
			if (gap + rb.velocity.y * dt <= 0.01f) {
				grounded = true;
				if (gap < 0) t.position -= new Vector3(0, gap, 0);
				var v = rb.velocity; v.y = Math.Max(v.y, -Math.Max(gap, 0) / dt); rb.velocity = v;
			}
		}
		foreach (var wc in wheels) wc.grounded = grounded;
		if (grounded) { rb.angularVelocity = new Vector3(0, rb.angularVelocity.y, 0); if (wheels.Count > 0) Drive(rb, wheels, dt); }   // the ground keeps it from tipping
		t.position += rb.velocity * dt;
		var av = rb.angularVelocity;
		if (av.sqrMagnitude > 1e-12f) t.rotation = Quaternion.AngleAxis(av.magnitude * dt * Mathf.Rad2Deg, av.normalized) * t.rotation;
	}

	// wheels on the ground: motor torque pushes along each wheel, brakes hold, tyres allow no side slip, steered wheels turn the body
	static void Drive(Rigidbody rb, List<WheelCollider> wheels, float dt) {
		// Suspension, friction curves and wheel spin are not modelled here, unlike Unity's
		// WheelCollider, which has a suspension spring and slip-based forward and sideways
		// friction.
		var t = rb.transform; var fwd = t.forward; fwd.y = 0; fwd = fwd.normalized;
		var right = Vector3.Cross(Vector3.up, fwd);
		Vector3 push = Vector3.zero; float brake = 0, steer = 0, lo = float.MaxValue, hi = float.MinValue; int steered = 0;
		foreach (var wc in wheels) {
			if (!wc.enabled) continue;
			float m = wc.motorTorque / wc.radius, br = Math.Abs(wc.brakeTorque) / wc.radius;
			if (Math.Abs(m) > br) push += Quaternion.AngleAxis(wc.steerAngle, Vector3.up) * fwd * (Math.Sign(m) * (Math.Abs(m) - br));
			else brake += br - Math.Abs(m);
			if (wc.steerAngle != 0) { steer += wc.steerAngle; steered++; }
			float along = Vector3.Dot(wc.transform.position - t.position, fwd); lo = Math.Min(lo, along); hi = Math.Max(hi, along);
		}
		var v = rb.velocity + push / rb.mass * dt;
		float vf = Vector3.Dot(v, fwd);
		v -= fwd * (Math.Sign(vf) * Math.Min(Math.Abs(vf), brake / rb.mass * dt));
		v -= right * Vector3.Dot(v, right);
		rb.velocity = v;
		if (steered > 0 && hi - lo > 0.1f)
			t.rotation = Quaternion.AngleAxis(Vector3.Dot(v, fwd) * Mathf.Tan(steer / steered * Mathf.Deg2Rad) / (hi - lo) * dt * Mathf.Rad2Deg, Vector3.up) * t.rotation;
	}

	// OnTriggerEnter/Stay/Exit for every pair where at least one is a trigger and the shapes overlap
	static void Triggers(List<Collider> live) {
		if (touching.Count == 0 && !live.Exists(c => c.isTrigger)) return;
		var s = new Snap(live); var cs = s.cs; int n = cs.Count;
		var now = new HashSet<(Collider, Collider)>(new PairEq());
		// Pairs are found for any trigger overlapping another collider, whether or not either side
		// has a Rigidbody, unlike Unity, which sends trigger messages only when one of the two has
		// a Rigidbody or a CharacterController.
		for (int i = 0; i < n; i++) {
			if (!cs[i].isTrigger) continue;
			for (int j = 0; j < n; j++) {
				if (j == i || cs[j].isTrigger && j < i || !s.Meet(i, j)) continue;
				if (ReferenceEquals(cs[i].gameObject, cs[j].gameObject) || s.rbs[i] && ReferenceEquals(s.rbs[i], s.rbs[j])) continue;
				if (Collider.Overlap(s.shapes[i], s.shapes[j])) now.Add((cs[i], cs[j]));
			}
		}
		var events = new List<(string, Collider, Collider)>();
		foreach (var p in now) events.Add((touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p.Item1, p.Item2));
		foreach (var p in touching)
			if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) events.Add(("OnTriggerExit", p.Item1, p.Item2));
		touching = now;
		foreach (var (m, a, c) in events) { Send(a, c, m); Send(c, a, m); }
	}
	static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

	// to the scripts on the collider's object and on its rigidbody's object (disabled scripts too, as in Unity)
	static void Send(Collider self, Collider other, string msg) {
		if (!self) return;
		var rb = self.attachedRigidbody;
		Deliver(self.gameObject, other, msg);
		if (rb && rb.gameObject != self.gameObject) Deliver(rb.gameObject, other, msg);
	}
	static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	static void Deliver(GameObject go, Collider other, string msg) {
		foreach (var mb in go.GetComponents<MonoBehaviour>()) {
			var k = (mb.GetType(), msg);
			if (!methods.TryGetValue(k, out var mi)) {
				for (var ty = k.Item1; mi == null && ty != null; ty = ty.BaseType)
					mi = ty.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
				methods[k] = mi;
			}
			if (mi == null || !mb) continue;
			try { mi.Invoke(mb, new object[] { other }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}
}
