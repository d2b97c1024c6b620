// Stand-in for the Unity engine: navigation. The whole world is walkable; an agent goes in a straight line to its destination.
using System;
namespace UnityEngine.AI {
public class NavMeshPath { public Vector3[] corners = new Vector3[0]; }

public class NavMeshObstacle : Behaviour { public Vector3 center, size = Vector3.one; }

public class NavMeshAgent : Behaviour {
	public float speed = 3.5f, angularSpeed = 120, stoppingDistance, radius = 0.5f;
	public bool isStopped, updateRotation = true;
	public Vector3 velocity;
	public bool hasPath { get; private set; }
	Vector3 target;

	public bool isOnNavMesh => isActiveAndEnabled;
	public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
	public bool SetDestination(Vector3 p) { target = p; hasPath = true; return true; }
	public float remainingDistance => hasPath ? Flat(target - transform.position).magnitude : 0;
	public NavMeshPath path { get { var p = new NavMeshPath(); NavMesh.CalculatePath(transform.position, destination, -1, p); return p; } }
	public void Stop() { isStopped = true; }
	public void Resume() { isStopped = false; }
	public bool Warp(Vector3 p) { transform.position = p; hasPath = false; velocity = Vector3.zero; return true; }

	static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
	// along the ground: the agent keeps its height, as one standing on a flat navmesh
	internal void Step(float dt) {
		var to = Flat(target - transform.position); float left = to.magnitude - stoppingDistance;
		if (!hasPath || isStopped || left <= 0) { velocity = Vector3.zero; return; }
		velocity = to.normalized * speed;
		transform.position += to.normalized * Math.Min(speed * dt, left);
		if (updateRotation && to.sqrMagnitude > 1e-6f)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to), angularSpeed * dt);
	}
}

public static class NavMesh {
	public static bool CalculatePath(Vector3 source, Vector3 target, int areaMask, NavMeshPath path) {
		path.corners = new[] { source, target }; return true;
	}
	// every enabled agent on an active object moves once per frame
	internal static void Simulate(float dt) {
		var o = EngineLoop.objects;
		for (int i = 0; i < o.Count; i++) { var a = o[i].GetComponent<NavMeshAgent>(); if (a && a.enabled && o[i].activeInHierarchy) a.Step(dt); }
	}
}
}
