// Stand-in for UnityEngine.Random (engine): Unity's random API on a seedable System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed { get { return s_Seed; } set { InitState(value); } }
		public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

		/// <summary>
		/// NextDouble never gives 1, so this never reaches 1, unlike Unity, whose range is
		/// inclusive.
		/// </summary>
		public static float value { get { return (float)s_Rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return s_Rng.Next(min, max);
			return s_Rng.Next(max + 1, min + 1);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(t), r * (float)Math.Sin(t), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float t = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(value);
				return new Vector2(r * (float)Math.Cos(t), r * (float)Math.Sin(t));
			}
		}
		public static Quaternion rotation { get { return rotationUniform; } }
		public static Quaternion rotationUniform
		{
			get
			{
				float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
				float a = (float)Math.Sqrt(1f - u1), b = (float)Math.Sqrt(u1);
				return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
			}
		}
		public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
	}
}
