// Stand-in for the Unity engine: Matrix4x4 (mRowCol fields, column vectors: M * v).
using System;

namespace UnityEngine {
public struct Matrix4x4 {
	public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
	/// <summary>Element by column-major index (row + column * 4).</summary>
	public float this[int i] {
		get { switch (i) { case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30; case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
			case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32; case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
			default: throw new IndexOutOfRangeException("Invalid matrix index!"); } }
		set { switch (i) { case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break; case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
			case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break; case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
			default: throw new IndexOutOfRangeException("Invalid matrix index!"); } }
	}
	public float this[int row, int column] { get => this[row + column * 4]; set => this[row + column * 4] = value; }
	public static Matrix4x4 zero => new Matrix4x4();
	public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
	public Vector4 GetColumn(int c) => new Vector4(this[0, c], this[1, c], this[2, c], this[3, c]);
	public Vector4 GetRow(int r) => new Vector4(this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
	public void SetColumn(int c, Vector4 v) { this[0, c] = v.x; this[1, c] = v.y; this[2, c] = v.z; this[3, c] = v.w; }

	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
		var m = identity;
		m.SetColumn(0, (Vector4)(q * Vector3.right * s.x));
		m.SetColumn(1, (Vector4)(q * Vector3.up * s.y));
		m.SetColumn(2, (Vector4)(q * Vector3.forward * s.z));
		m.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
		return m;
	}
	public static Matrix4x4 Translate(Vector3 v) => TRS(v, Quaternion.identity, Vector3.one);
	public static Matrix4x4 Rotate(Quaternion q) => TRS(Vector3.zero, q, Vector3.one);
	public static Matrix4x4 Scale(Vector3 s) => TRS(Vector3.zero, Quaternion.identity, s);
	/// <summary>OpenGL-style projection, as Unity's Matrix4x4.Perspective (fov in degrees, vertical).</summary>
	public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar) {
		float cot = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad / 2f), d = zNear - zFar;
		return new Matrix4x4 { m00 = cot / aspect, m11 = cot, m22 = (zFar + zNear) / d, m23 = 2f * zFar * zNear / d, m32 = -1f };
	}
	public static Matrix4x4 Inverse(Matrix4x4 m) {
		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero, as in Unity
		var a = new float[4, 8];
		for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = m[r, c]; a[r, r + 4] = 1f; }
		for (int c = 0; c < 4; c++) {
			int p = c;
			for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
			if (Math.Abs(a[p, c]) < 1e-12f) return zero;
			for (int k = 0; k < 8; k++) { float t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
			float inv = 1f / a[c, c];
			for (int k = 0; k < 8; k++) a[c, k] *= inv;
			for (int r = 0; r < 4; r++) if (r != c && a[r, c] != 0f) { float f = a[r, c]; for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k]; }
		}
		var res = new Matrix4x4();
		for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) res[r, c] = a[r, c + 4];
		return res;
	}
	public Vector3 MultiplyPoint(Vector3 p) {
		Vector4 v = this * new Vector4(p.x, p.y, p.z, 1f);
		return new Vector3(v.x, v.y, v.z) / v.w;
	}
	public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
		m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
	public Vector3 MultiplyVector(Vector3 v) => new Vector3(
		m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
	public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
		Vector4.Dot(m.GetRow(0), v), Vector4.Dot(m.GetRow(1), v), Vector4.Dot(m.GetRow(2), v), Vector4.Dot(m.GetRow(3), v));
	public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
		var m = new Matrix4x4();
		for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = Vector4.Dot(a.GetRow(r), b.GetColumn(c));
		return m;
	}
	public override string ToString() { var s = ""; for (int r = 0; r < 4; r++) { var v = GetRow(r); s += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", v.x, v.y, v.z, v.w); } return s; }
}
}
