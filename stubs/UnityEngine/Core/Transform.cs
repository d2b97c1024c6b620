// Stand-in for the Unity engine: Transform — the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
public enum Space { World, Self }

public class Transform : Component, IEnumerable {
	internal Transform parentT;
	internal List<Transform> children = new List<Transform>();
	Vector3 lp, ls = Vector3.one;
	Quaternion lr = Quaternion.identity;

	// a RectTransform replacing the plain Transform takes over its place and values
	internal void Adopt(Transform old) {
		lp = old.lp; lr = old.lr; ls = old.ls; parentT = old.parentT; children = old.children;
		if (!(parentT is null)) parentT.children[parentT.children.IndexOf(old)] = this;
		foreach (var c in children) c.parentT = this;
	}

	// hierarchy
	public Transform parent { get => parentT; set => SetParent(value); }
	public void SetParent(Transform p, bool worldPositionStays = true) {
		Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
		if (!(parentT is null)) parentT.children.Remove(this);
		parentT = p;
		if (!(p is null)) p.children.Add(this);
		if (worldPositionStays) { position = wp; rotation = wr; localScale = p is null ? ws : Div(ws, p.lossyScale); }
		if (!(p is null) && !p.go.inScene && go.inScene) EngineLoop.Enter(go, false);   // put under a prefab: out of the scene
		EngineLoop.Refresh(go);
	}
	public Transform root { get { var t = this; while (!(t.parentT is null)) t = t.parentT; return t; } }
	public int childCount => children.Count;
	/// <summary>
	/// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException here; Unity
	/// throws a UnityException saying "Transform child out of bounds".
	/// </summary>
	public Transform GetChild(int index) => children[index];
	/// <summary>
	/// Enumerates a copy of the child list taken when the loop starts, so children reparented
	/// during a foreach are all still visited; Unity's enumerator reads childCount and GetChild
	/// live on each step, so such changes shift or skip entries there.
	/// </summary>
	public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	public bool IsChildOf(Transform p) { for (var t = this; !(t is null); t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }
	// a child by name, or a path of names "a/b", inactive ones too
	public Transform Find(string n) {
		var t = this;
		foreach (var s in n.Split('/')) if ((t = t.children.FirstOrDefault(c => c.name == s)) is null) return null;
		return t;
	}

	// local and world values
	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Vector3 position { get => parentT is null ? lp : parentT.TransformPoint(lp); set => lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
	public Quaternion rotation { get => parentT is null ? lr : parentT.rotation * lr; set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
	public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

	public Vector3 TransformPoint(Vector3 p) { var q = lp + lr * Vector3.Scale(ls, p); return parentT is null ? q : parentT.TransformPoint(q); }
	public Vector3 TransformVector(Vector3 v) { var q = lr * Vector3.Scale(ls, v); return parentT is null ? q : parentT.TransformVector(q); }
	public Vector3 TransformDirection(Vector3 d) => rotation * d;
	public Vector3 InverseTransformPoint(Vector3 p) {
		if (!(parentT is null)) p = parentT.InverseTransformPoint(p);
		return Div(Quaternion.Inverse(lr) * (p - lp), ls);
	}
	public Vector3 InverseTransformVector(Vector3 v) {
		if (!(parentT is null)) v = parentT.InverseTransformVector(v);
		return Div(Quaternion.Inverse(lr) * v, ls);
	}
	public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
	static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

	// movement
	public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
	public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
	public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
	void Turn(Quaternion q, Space relativeTo) { if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation; }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		var q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
	public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
	public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp); }
}
}
