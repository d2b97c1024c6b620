// Stand-in for the Unity engine: Mathf (float maths, angles in degrees where Unity uses them).
using System;

namespace UnityEngine {
public static class Mathf {
	public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
	public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
	public static readonly float Epsilon = float.Epsilon;
	public static float Sin(float f) => (float)Math.Sin(f);
	public static float Cos(float f) => (float)Math.Cos(f);
	public static float Tan(float f) => (float)Math.Tan(f);
	public static float Acos(float f) => (float)Math.Acos(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
	public static float Log(float f) => (float)Math.Log(f);
	public static float Log(float f, float p) => (float)Math.Log(f, p);
	public static float Abs(float f) => Math.Abs(f);
	public static int Abs(int v) => Math.Abs(v);
	public static float Min(float a, float b) => a < b ? a : b;
	public static int Min(int a, int b) => a < b ? a : b;
	public static float Min(params float[] v) { if (v.Length == 0) return 0f; float m = v[0]; foreach (float f in v) if (f < m) m = f; return m; }
	public static int Min(params int[] v) { if (v.Length == 0) return 0; int m = v[0]; foreach (int f in v) if (f < m) m = f; return m; }
	public static float Max(float a, float b) => a > b ? a : b;
	public static int Max(int a, int b) => a > b ? a : b;
	public static float Max(params float[] v) { if (v.Length == 0) return 0f; float m = v[0]; foreach (float f in v) if (f > m) m = f; return m; }
	public static int Max(params int[] v) { if (v.Length == 0) return 0; int m = v[0]; foreach (int f in v) if (f > m) m = f; return m; }
	public static float Sign(float f) => f >= 0f ? 1f : -1f;
	public static float Floor(float f) => (float)Math.Floor(f);
	public static float Round(float f) => (float)Math.Round(f);
	public static int FloorToInt(float f) => (int)Math.Floor(f);
	public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	public static int RoundToInt(float f) => (int)Math.Round(f);
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
	public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
	public static float DeltaAngle(float current, float target) { float d = Repeat(target - current, 360f); return d > 180f ? d - 360f : d; }
	public static float MoveTowards(float current, float target, float maxDelta) => Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
	public static float MoveTowardsAngle(float current, float target, float maxDelta) {
		float d = DeltaAngle(current, target);
		return -maxDelta < d && d < maxDelta ? target : MoveTowards(current, current + d, maxDelta);
	}
	public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime, float maxSpeed, float deltaTime) {
		smoothTime = Max(0.0001f, smoothTime);
		float omega = 2f / smoothTime, x = omega * deltaTime, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = current - target, origTo = target, maxChange = maxSpeed * smoothTime;
		change = Clamp(change, -maxChange, maxChange); target = current - change;
		float temp = (velocity + omega * change) * deltaTime;
		velocity = (velocity - omega * temp) * exp;
		float output = target + (change + temp) * exp;
		// With deltaTime 0, output stays at current, so this branch is reached only when current
		// already equals target; the stub then sets velocity to 0, while Unity's SmoothDamp
		// divides (output - target) by deltaTime unchecked, which gives NaN.
		if (origTo - current > 0f == output > origTo) { output = origTo; velocity = deltaTime > 0f ? (output - origTo) / deltaTime : 0f; }
		return output;
	}
}

public static class Random {
	static System.Random rng = new System.Random();
	/// <summary>Random float in [0, 1].</summary>
	public static float value => (float)rng.NextDouble();
	/// <summary>Random int in [min, max) (min when max == min).</summary>
	public static int Range(int min, int max) => max > min ? min + rng.Next(max - min) : max < min ? min - rng.Next(min - max) : min;
	/// <summary>Random float in [min, max].</summary>
	public static float Range(float min, float max) => min + (max - min) * value;
	public static Vector3 onUnitSphere { get { float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z); return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z); } }
}
}
