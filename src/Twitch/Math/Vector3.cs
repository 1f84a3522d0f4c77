using System;

namespace Twitch.Math
{
    /// <summary>
    /// A mutable struct: assignment copies it, so changing a copy's fields leaves the original
    /// unchanged.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Each read builds a new value.
        /// </summary>
        public static Vector3 Zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 Forward { get { return new Vector3(0f, 0f, 1f); } }

        /// <summary>
        /// Computed on every read, with the square root taken in double.
        /// </summary>
        public float Length { get { return (float)System.Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return new Vector3(a.X * f, a.Y * f, a.Z * f);
        }

        public UnityEngine.Vector3 ToUnityVector()
        {
            return new UnityEngine.Vector3(X, Y, Z);
        }

        public override string ToString()
        {
            // Floats are formatted with the current culture, so the decimal separator varies by
            // locale.
            return "(" + X + ", " + Y + ", " + Z + ")";
        }
    }
}
