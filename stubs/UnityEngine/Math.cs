// Stand-in for the Unity engine: vectors, rotations, time and randomness, in Unity's conventions.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : new Vector3 ();

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	/// <summary>
	/// Euler angles turn about z, then x, then y, and come back in 0..360 degrees.
	/// </summary>
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 axis = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Cross (axis, v) * 2;
			return v + t * q.w + Cross (axis, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion Euler (Vector3 euler) => Turn (euler.y, 0, 1, 0) * Turn (euler.x, 1, 0, 0) * Turn (euler.z, 0, 0, 1);

		static Quaternion Turn (float degrees, float x, float y, float z) {
			float half = degrees * MathF.PI / 360, sin = MathF.Sin (half);
			return new Quaternion (x * sin, y * sin, z * sin, MathF.Cos (half));
		}

		public Vector3 eulerAngles {
			get => new Vector3 (
				Degrees (MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1))),
				Degrees (MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
				Degrees (MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			set => this = Euler (value);
		}

		static float Degrees (float radians) {
			float degrees = radians * 180 / MathF.PI % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 f = forward.normalized;
			return f.magnitude == 0 ? identity : Euler (new Vector3 (Degrees (MathF.Asin (-f.y)), Degrees (MathF.Atan2 (f.x, f.z)), 0));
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

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// fixedDeltaTime is fixed at 0.02 and deltaTime is that times timeScale, so every frame
		/// lasts 0.02 seconds of game time, unlike Unity, where deltaTime is the measured time of
		/// the last frame.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public static class Random {
		internal static System.Random generator = new System.Random ();
		public static float value => (float)generator.NextDouble ();
	}
}
