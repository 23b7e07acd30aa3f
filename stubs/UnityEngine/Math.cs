// Stand-in for the Unity engine's math types, with its conventions: left-handed, y up, z forward.
// Only the members that src/ calls; the vector and rotation work is handed on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static Vector2 one { get { return new Vector2 (1, 1); } }

		public static Vector2 operator + (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 (N.Vector3 v) : this (v.X, v.Y, v.Z)
		{
		}

		internal N.Vector3 numerics { get { return new N.Vector3 (x, y, z); } }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public float magnitude { get { return numerics.Length (); } }

		/// <summary>
		/// This vector with length 1, or zero when it is too short to have a direction.
		/// </summary>
		public Vector3 normalized { get { return magnitude > 1E-05f ? this * (1 / magnitude) : zero; } }

		public static float Distance (Vector3 a, Vector3 b)
		{
			return N.Vector3.Distance (a.numerics, b.numerics);
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (N.Vector3.Cross (a.numerics, b.numerics));
		}

		public static float Dot (Vector3 a, Vector3 b)
		{
			return N.Vector3.Dot (a.numerics, b.numerics);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.numerics + b.numerics);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.numerics - b.numerics);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.numerics);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.numerics * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		internal Quaternion (N.Quaternion q) : this (q.X, q.Y, q.Z, q.W)
		{
		}

		internal N.Quaternion numerics { get { return new N.Quaternion (x, y, z, w); } }

		/// <summary>
		/// Turns z degrees about the z axis, then x degrees about the x axis, then y degrees about
		/// the y axis.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			float toRadians = (float)Math.PI / 180;
			return new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * toRadians, x * toRadians, z * toRadians));
		}

		/// <summary>
		/// The rotation that turns z to forward and keeps y towards world up.
		/// </summary>
		internal static Quaternion LookRotation (Vector3 forward)
		{
			N.Vector3 zAxis = N.Vector3.Normalize (forward.numerics);
			N.Vector3 xAxis = N.Vector3.Normalize (N.Vector3.Cross (N.Vector3.UnitY, zAxis));
			N.Vector3 yAxis = N.Vector3.Cross (zAxis, xAxis);
			N.Matrix4x4 basis = new N.Matrix4x4 (
				xAxis.X, xAxis.Y, xAxis.Z, 0,
				yAxis.X, yAxis.Y, yAxis.Z, 0,
				zAxis.X, zAxis.Y, zAxis.Z, 0,
				0, 0, 0, 1);
			return new Quaternion (N.Quaternion.CreateFromRotationMatrix (basis));
		}

		/// <summary>
		/// The rotation b followed by the rotation a.
		/// </summary>
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.numerics * b.numerics);
		}
	}

	public static class Mathf
	{
		public static int Abs (int value)
		{
			return Math.Abs (value);
		}

		/// <summary>
		/// Rounds halves to the even integer, as the engine does.
		/// </summary>
		public static int RoundToInt (float f)
		{
			return (int)Math.Round (f);
		}

		public static float Ceil (float f)
		{
			return (float)Math.Ceiling (f);
		}

		public static float Floor (float f)
		{
			return (float)Math.Floor (f);
		}

		public static float Max (float a, float b)
		{
			return Math.Max (a, b);
		}
	}
}
