using UnityEngine;

public static class Vector3Utilities
{
	/// <summary>
	/// Copies component by component; the two vector types share no storage.
	/// </summary>
	public static Vector3 ToUnityVector(Twitch.Math.Vector3 v)
	{
		return new Vector3(v.X, v.Y, v.Z);
	}

	public static Twitch.Math.Vector3 ToTwitchVector(Vector3 v)
	{
		return new Twitch.Math.Vector3(v.x, v.y, v.z);
	}

	/// <summary>
	/// Skips the square root; compare the result against squared distances.
	/// </summary>
	public static float LengthSquared(Twitch.Math.Vector3 v)
	{
		return v.X * v.X + v.Y * v.Y + v.Z * v.Z;
	}

	public static float LengthSquared(this Vector3 v)
	{
		return v.sqrMagnitude;
	}

	/// <summary>
	/// Builds two unit vectors perpendicular to normal and to each other. Example: normal (0,0,1)
	/// gives tangent (0,1,0) and binormal (-1,0,0).
	/// </summary>
	public static void GenerateOrthonormalBasis(Vector3 normal, out Vector3 tangent, out Vector3 binormal)
	{
		Vector3 n = normal.normalized;
		// When n is close to the x axis, a cross product with right would be near zero, so up is
		// used instead.
		Vector3 axis = Mathf.Abs(n.x) > 0.9f ? Vector3.up : Vector3.right;
		tangent = Vector3.Cross(n, axis).normalized;
		// n and tangent are unit length and perpendicular, so the cross product is already unit
		// length. A zero normal normalizes to zero and makes both outputs zero.
		binormal = Vector3.Cross(n, tangent);
	}
}
