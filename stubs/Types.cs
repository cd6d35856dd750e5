// Stand-in for the game engine (Unity): its value types and maths. Not the engine's code; only what the scripts call.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 right => new Vector2(1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override bool Equals(object o) => o is Vector2 v && this == v;
		public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	/// <summary>
	/// Holds only a z field and its identity is all zeros, unlike Unity's Quaternion, which has x,
	/// y, z and w and whose identity has w = 1.
	/// </summary>
	public struct Quaternion {
		public float z;
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin => x;
		public float xMax => x + width;
		public float yMin => y;
		public float yMax => y + height;
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;
	}

	/// <summary>A 2D affine matrix: only the GUI maths needs it.</summary>
	public struct Matrix4x4 {
		float a, b, c, d, tx, ty;
		public static Matrix4x4 identity => new Matrix4x4 { a = 1, d = 1 };
		public static Matrix4x4 operator *(Matrix4x4 m, Matrix4x4 n) => new Matrix4x4 {
			a = m.a * n.a + m.b * n.c, b = m.a * n.b + m.b * n.d,
			c = m.c * n.a + m.d * n.c, d = m.c * n.b + m.d * n.d,
			tx = m.a * n.tx + m.b * n.ty + m.tx, ty = m.c * n.tx + m.d * n.ty + m.ty };
		public static Matrix4x4 Translate(Vector2 t) => new Matrix4x4 { a = 1, d = 1, tx = t.x, ty = t.y };
		/// <summary>
		/// Takes an angle in degrees about z, where Unity's Matrix4x4.Rotate takes a Quaternion.
		/// </summary>
		public static Matrix4x4 Rotate(float degrees) {
			float r = degrees * Mathf.Deg2Rad, cs = Mathf.Cos(r), sn = Mathf.Sin(r);
			return new Matrix4x4 { a = cs, b = -sn, c = sn, d = cs };
		}
		public Matrix4x4 inverse { get {
			float det = a * d - b * c;
			var m = new Matrix4x4 { a = d / det, b = -b / det, c = -c / det, d = a / det };
			m.tx = -(m.a * tx + m.b * ty); m.ty = -(m.c * tx + m.d * ty);
			return m;
		} }
		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(a * p.x + b * p.y + tx, c * p.x + d * p.y + ty, p.z);
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Repeat(float t, float length) => t - Floor(t / length) * length;
		public static float DeltaAngle(float current, float target) {
			float delta = Repeat(target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}
		public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
	}

	public static class Random {
		internal static System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, so value and the float Range here exclude their upper end,
		/// while Unity's Random.value and float Random.Range include it.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + value * (max - min);
		public static int Range(int min, int max) => min == max ? min : min + (int)(rng.NextDouble() * (max - min));
	}
}
