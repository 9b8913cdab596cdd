// Stand-in for the Unity 4 engine's maths: Vector2, Vector3, Quaternion (Unity's Z-X-Y Euler
// order), Rect, Color, Mathf and Random. Written from the game's calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : new Vector3();
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion axis(float angle, int which)
		{
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(which == 0 ? s : 0, which == 1 ? s : 0, which == 2 ? s : 0, (float)Math.Cos(h));
		}

		// Z first, then X, then Y, as the engine applies Euler angles.
		public static Quaternion Euler(Vector3 e)
		{
			return axis(e.y, 1) * axis(e.x, 0) * axis(e.z, 2);
		}

		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2 * (y * z - w * x);
				double ex, ey, ez;
				if (Math.Abs(m12) < 0.9999)
				{
					ex = Math.Asin(-m12);
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				float d = (float)(180 / Math.PI);
				return new Vector3(Mathf.Repeat((float)ex * d, 360), Mathf.Repeat((float)ey * d, 360), Mathf.Repeat((float)ez * d, 360));
			}
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }

		public static float Repeat(float t, float length)
		{
			float r = t - (float)Math.Floor(t / length) * length;
			// A result that rounds up to length gives 0 here. Unity's Repeat clamps it to length,
			// so Unity can return length itself.
			return r >= length ? 0 : r;
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static int seed
		{
			// Write-only here, unlike Unity, whose seed can also be read. A seed reseeds
			// System.Random, so the numbers that follow differ from Unity's for the same seed.
			set { s_random = new System.Random(value); }
		}

		// The top is left out.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		// Both ends can come out.
		public static float Range(float min, float max)
		{
			// Gives one of 1,000,001 evenly spaced values between min and max, where Unity's float
			// Range can give any float in the range.
			return min + (float)(s_random.Next(0, 1000001) / 1000000.0) * (max - min);
		}
	}
}
