// Stand-in for the Unity engine: Rigidbody (forces gathered here, integrated by Physics.Simulate each fixed step).
namespace UnityEngine {
public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity, centerOfMass;
	public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
	public bool useGravity = true, isKinematic;
	// per step: acceleration and velocity change gathered from Add* calls
	internal Vector3 acc, dv, angAcc, dw;

	public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
		switch (mode) {
			case ForceMode.Force: acc += f / mass; break;
			case ForceMode.Acceleration: acc += f; break;
			case ForceMode.Impulse: dv += f / mass; break;
			default: dv += f; break;
		}
	}
	public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
	public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) {
		var i = Inertia();
		var a = new Vector3(t.x / i.x, t.y / i.y, t.z / i.z);
		switch (mode) {
			case ForceMode.Force: angAcc += a; break;
			case ForceMode.Acceleration: angAcc += t; break;
			case ForceMode.Impulse: dw += a; break;
			default: dw += t; break;
		}
	}
	public void AddForceAtPosition(Vector3 f, Vector3 pos, ForceMode mode = ForceMode.Force) {
		AddForce(f, mode);
		AddTorque(Vector3.Cross(pos - worldCenterOfMass, f), mode);
	}
	// pushes away from the explosion, falling off linearly to nothing at its radius
	public void AddExplosionForce(float force, Vector3 pos, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force) {
		var from = pos - Vector3.up * upwardsModifier; var d = worldCenterOfMass - from;
		if (radius > 0 && d.magnitude > radius) return;
		AddForce(d.normalized * force * (radius > 0 ? 1 - d.magnitude / radius : 1), mode);
	}
	public Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;

	// a solid box of the body's own solid colliders' extent (triggers add no mass, as in Unity)
	Vector3 Inertia() {
		var s = Vector3.one; bool any = false; Bounds b = default;
		foreach (var c in GetComponentsInChildren<Collider>())
			if (c.attachedRigidbody == this && !c.isTrigger) { if (any) b.Encapsulate(c.bounds); else b = c.bounds; any = true; }
		if (any) s = b.size;
		float k = mass / 12;
		return new Vector3(k * (s.y * s.y + s.z * s.z) + 1e-4f, k * (s.x * s.x + s.z * s.z) + 1e-4f, k * (s.x * s.x + s.y * s.y) + 1e-4f);
	}
}
}
