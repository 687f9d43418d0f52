// Stand-in for the Unity engine, which does not run here: the math that the scripts compute with,
// done for real.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public float magnitude { get { return Mathf.Sqrt (Dot (this, this)); } }
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? (1 / m) * this : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		/// <summary>
		/// Only the float-first product is defined; Unity also has vector * float and vector /
		/// float.
		/// </summary>
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (d * a.x, d * a.y, d * a.z); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		// Unsigned degrees, 0 where either vector has no length.
		public static float Angle (Vector3 from, Vector3 to) {
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-15f) return 0;
			return Mathf.Rad2Deg * Mathf.Acos (Mathf.Clamp (Dot (from, to) / lengths, -1, 1));
		}

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + Mathf.Clamp (t, 0, 1) * (b - a); }

		internal System.Numerics.Vector3 numerics { get { return new System.Numerics.Vector3 (x, y, z); } }
		internal static Vector3 From (System.Numerics.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }

		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public override string ToString () { return string.Format ("({0:F2}, {1:F2})", x, y); }
	}

	public struct Quaternion {
		private System.Numerics.Quaternion q;

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromAxisAngle (
				System.Numerics.Vector3.Normalize (axis.numerics), angle / Mathf.Rad2Deg) };
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			return Vector3.From (System.Numerics.Vector3.Transform (point.numerics, rotation.q));
		}
	}

	public struct Matrix4x4 {
		private System.Numerics.Matrix4x4 m;

		public static Matrix4x4 Scale (Vector3 scale) {
			return new Matrix4x4 { m = System.Numerics.Matrix4x4.CreateScale (scale.numerics) };
		}

		public Vector3 MultiplyPoint3x4 (Vector3 point) {
			return Vector3.From (System.Numerics.Vector3.Transform (point.numerics, m));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin (float f) { return MathF.Sin (f); }
		public static float Cos (float f) { return MathF.Cos (f); }
		public static float Tan (float f) { return MathF.Tan (f); }
		public static float Atan (float f) { return MathF.Atan (f); }
		public static float Acos (float f) { return MathF.Acos (f); }
		public static float Asin (float f) { return MathF.Asin (f); }
		public static float Exp (float power) { return MathF.Exp (power); }
		public static float Abs (float f) { return MathF.Abs (f); }
		public static float Pow (float f, float p) { return MathF.Pow (f, p); }
		public static float Sqrt (float f) { return MathF.Sqrt (f); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		// t is clamped to 0..1.
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
	}
}
