// Stands in for the engine: vectors, quaternions, matrices, colours, rectangles, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}


	public struct Vector3 : IEquatable<Vector3> {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		internal float sqrMagnitude { get { return x * x + y * y + z * z; } }
		internal float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

		public Vector3 normalized {
			get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// == is approximate (within 1e-5), Equals is exact.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-5f * 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public bool Equals(Vector3 o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z); }
		public override bool Equals(object o) { return o is Vector3 && Equals((Vector3)o); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}


	// Euler angles in degrees, applied about z, then x, then y.
	public struct Quaternion {
		internal float x, y, z, w;
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z) {
			float d = Mathf.PI / 360f;
			Quaternion qx = new Quaternion((float)Math.Sin(x * d), 0, 0, (float)Math.Cos(x * d));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(y * d), 0, (float)Math.Cos(y * d));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(z * d), (float)Math.Cos(z * d));
			return qy * qx * qz;
		}

		// Turns +z to face forward with +y kept up; a zero vector gives identity.
		public static Quaternion LookRotation(Vector3 forward) {
			if (forward.sqrMagnitude < 1e-10f) return identity;
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(Vector3.up, f);
			if (r.sqrMagnitude < 1e-10f) r = new Vector3(1, 0, 0);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// rotation matrix columns r, u, f
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0) {
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		// Each angle in [0, 360).
		public Vector3 eulerAngles {
			get {
				float sx = 2 * (w * x - y * z);
				if (sx > 1) sx = 1; if (sx < -1) sx = -1;
				float ex = (float)Math.Asin(sx);
				float ey, ez;
				if (Math.Abs(sx) > 0.99999f) {
					ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				} else {
					ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				float r = 180f / Mathf.PI;
				return new Vector3(Wrap(ex * r), Wrap(ey * r), Wrap(ez * r));
			}
		}
		static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; if (a >= 360f) a -= 360f; return a == 0 ? 0 : a; }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal Vector3 Rotate(Vector3 v) {
			Vector3 u = new Vector3(x, y, z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * w + Vector3.Cross(u, t);
		}
	}


	public struct Matrix4x4 {
		/// <summary>
		/// A matrix made with new Matrix4x4() or left at its default has a null array here, so
		/// multiplying it throws a NullReferenceException, unlike Unity, where such a matrix holds
		/// sixteen zeros and multiplies normally; only TRS or the product fills the array.
		/// </summary>
		internal float[] m;	// row-major 4x4

		internal static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s) {
			Vector3 cx = r.Rotate(new Vector3(s.x, 0, 0)), cy = r.Rotate(new Vector3(0, s.y, 0)), cz = r.Rotate(new Vector3(0, 0, s.z));
			Matrix4x4 mat = new Matrix4x4();
			mat.m = new float[] { cx.x, cy.x, cz.x, t.x, cx.y, cy.y, cz.y, t.y, cx.z, cy.z, cz.z, t.z, 0, 0, 0, 1 };
			return mat;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 r = new Matrix4x4();
			r.m = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++) {
					float s = 0;
					for (int k = 0; k < 4; k++) s += a.m[i * 4 + k] * b.m[k * 4 + j];
					r.m[i * 4 + j] = s;
				}
			return r;
		}
	}


	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}


	public struct Rect {
		internal float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
	}


	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		// Halves round to the even number.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		// t is clamped to [0, 1].
		public static float Lerp(float a, float b, float t) { t = t < 0 ? 0 : (t > 1 ? 1 : t); return a + (b - a) * t; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
	}


	public static class Random {
		// Seeded from the clock at start, as the engine does (EngineHost.Reset seeds it with 0).
		internal static System.Random rng = new System.Random();

		// In [0, 1], both ends included.
		public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; returns min when the range is empty.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
