using UnityEngine;
using System.Collections.Generic;

public static class MathUtilities
{
	private static readonly System.Random sharedRandom = new System.Random();

	public static int Random(int range)
	{
		return sharedRandom.Next(range);
	}

	/// <summary>
	/// Throws on an empty list because the first point seeds the sum. The center is the average of
	/// the points, and the radius is the farthest point's distance from it, so every point fits,
	/// though the sphere may be larger than the tightest one.
	/// </summary>
	public static float CalculateContainingSphere(List<Vector3> points, out Vector3 center)
	{
		float r = 0f;
		center = points[0];

		for (int i = 1; i < points.Count; ++i)
		{
			center += points[i];
		}

		center /= points.Count;

		for (int i = 0; i < points.Count; ++i)
		{
			Vector3 offsetFromCenter = points[i] - center;
			float sqrDistFromCenter = offsetFromCenter.sqrMagnitude;
			// r holds squared distances until the single Sqrt below.
			if (sqrDistFromCenter > r)
			{
				r = sqrDistFromCenter;
			}
		}

		r = Mathf.Sqrt(r);

		return r;
	}

	/// <summary>
	/// Positive degrees turn counterclockwise. A zero vector stays zero because the result is
	/// scaled by its original length of 0.
	/// </summary>
	public static Vector2 RotateVector (float degrees, Vector2 vector)
	{
        float magnitude = vector.magnitude;
		float rad = degrees * Mathf.Deg2Rad;
        vector.Normalize();

        float srcRad = Mathf.Atan2(vector.y, vector.x);

        float dstRad = rad + srcRad;

        vector.y = Mathf.Sin(dstRad);
        vector.x = Mathf.Cos(dstRad);

        vector *= magnitude;

        return vector;
	}

	// Note: Does not check end cap circles, so not a perfect analog for capsule
	/// <summary>
	/// Determine if the given test point is within a cylinder.
	/// </summary>
	/// <param name="testPoint">Test point.</param>
	/// <param name="lineOrigin">Start of the cylinder axis.</param>
	/// <param name="lineEnd">End of the cylinder axis.</param>
	/// <param name="radius">Radius.</param>
	public static bool PointWithinCylinder (Vector3 testPoint, Vector3 lineOrigin, Vector3 lineEnd, float radius)
	{
		Vector3 lineSegmentDir = lineEnd - lineOrigin;

		float lineLength = lineSegmentDir.magnitude;

		Vector3 testPointDir = testPoint - lineOrigin;

		// The axis is not normalized, so this dot product is the projection times lineLength. That
		// is why it is bounded by lineLength squared below.
		float projLength = Vector3.Dot (testPointDir, lineSegmentDir);

		if (projLength < 0f || projLength > lineLength * lineLength)
		{
			return false;
		}

		// This is the squared distance from the axis: |t|² minus (t·d)²/|d|². With a zero-length
		// axis it becomes 0/0 NaN, and the comparison then returns false.
		float sqrDist = Vector3.Dot (testPointDir, testPointDir) - projLength * projLength / (lineLength * lineLength);

		return sqrDist < (radius * radius);
	}

	public static float DistancePointToLine(Ray ray, Vector3 point)
	{
		// Unity normalizes Ray.direction, so the cross magnitude is the distance to the infinite
		// line, including points behind the origin.
		return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
	}

	public static Vector3 ClosestPointOnLine(Ray ray, Vector3 point)
	{
		return ray.origin + Vector3.Dot(ray.direction, point - ray.origin) * ray.direction;
	}

	public static float AngleFromLookRayToPoint(Ray lookRay, Vector3 point)
	{
		// Compute axis perpendicular to lookRay
		Vector3 right = Vector3.Cross(lookRay.direction, Vector3.up);
		Vector3 up = Vector3.Cross(lookRay.direction, right);
		up.Normalize();
		
		// Compute point on lookRay line
		Vector3 onLine = ClosestPointOnLine(lookRay, point);
		
		// Get vector from onLine to point
		Vector3 tempVec = onLine - point;
		// tempVec points from the point back toward the line, so the angle is measured on that
		// reversed direction.
		float angleBetween = Vector3.Angle(tempVec, up);
		// Angles on the negative-right side are mirrored, giving a full 0 to 360 range instead of
		// 0 to 180.
		if (Vector3.Dot(tempVec, right) < 0f)
			angleBetween = 360 - angleBetween;
		
		return angleBetween;
	}

	/// <summary>
	/// Set the Transform's local position to the given values. Not specifying a value (NaN) will cause it to keep its current value for that component.
	/// </summary>
	public static void SetLocalPosition (this Transform trans, float x = float.NaN, float y = float.NaN, float z = float.NaN)
	{
		Vector3 pos = trans.localPosition;
		// Only overwrite the position component if the value is not NaN
		if (!float.IsNaN (x))
		{
			pos.x = x;
		}
		if (!float.IsNaN (y))
		{
			pos.y = y;
		}
		if (!float.IsNaN (z))
		{
			pos.z = z;
		}
		trans.localPosition = pos;
	}

	/// <summary>
	/// Set the Transform's local scale to the given values. Not specifying a value (NaN) will cause it to keep its current value for that component.
	/// </summary>
	public static void SetLocalScale(this Transform trans, float width, float height = float.NaN, float z = float.NaN)
	{
		Vector3 scale = trans.localScale;
		// Only overwrite the scale component if the value is not NaN
		if (!float.IsNaN(width))
		{
			scale.x = width;
		}
		if (!float.IsNaN(height))
		{
			scale.y = height;
		}
		if (!float.IsNaN(z))
		{
			scale.z = z;
		}
		trans.localScale = scale;
	}

	/// <summary>
	/// Performs Mathf.Round on the Rect's x, y, width, and height, returning the result.
	/// </summary>
	public static Rect Round(this Rect rect)
	{
		rect.x = Mathf.Round(rect.x);
		rect.y = Mathf.Round(rect.y);
		rect.width = Mathf.Round(rect.width);
		rect.height = Mathf.Round(rect.height);
		return rect;
	}

	/// <summary>
	/// Expands in size, maintaining the same center (assuming the given expand value is equal on both components of the Rect size)
	/// </summary>
	public static Rect Expand(this Rect rect, float expand)
	{
		// Half on each side keeps the center. A negative expand shrinks the rect.
		rect.x -= 0.5f * expand;
		rect.y -= 0.5f * expand;
		rect.width += expand;
		rect.height += expand;
		return rect;
	}

	public static Rect Offset(this Rect rect, Vector2 offset)
	{
		rect.x += offset.x;
		rect.y += offset.y;
		return rect;
	}

}
