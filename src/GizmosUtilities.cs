/*
 * Editor gizmo helpers that draw a square outline of a plane with its normal, and a line that
 * fades between two colors.
 */
using UnityEngine;

public static class GizmosUtilities
{
	public static void DrawPlane(Plane plane, float size)
    {
        Vector3 a, b;
        Vector3Utilities.GenerateOrthonormalBasis(plane.normal, out a, out b);
        // Negating the signed Plane.distance along the normal gives the point on the plane nearest
        // the origin. The four corners lie size units along each basis direction from that point,
        // and all six corner pairs are joined, diagonals included.
        Vector3 centerOnPlane = -plane.distance * plane.normal;

        Vector3 p1 = centerOnPlane + a * size + b * size;
        Vector3 p2 = centerOnPlane + a * size - b * size;
        Vector3 p3 = centerOnPlane - a * size + b * size;
        Vector3 p4 = centerOnPlane - a * size - b * size;

        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p1, p3);
        Gizmos.DrawLine(p1, p4);
        Gizmos.DrawLine(p2, p3);
        Gizmos.DrawLine(p2, p4);
        Gizmos.DrawLine(p3, p4);

        Gizmos.DrawRay(centerOnPlane, plane.normal);
    }

	/// <summary>
	/// Draws a line with a gradient
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color startColor, Color endColor)
	{
		// There are ten segments, each colored by the lerp value at its start, so the last segment
		// sits at 0.9 of the way to endColor.
		int steps = 10;
		for (int i = 0; i < steps; i++)
		{
			var startPos = Vector3.Lerp(start, end, (float)i / steps);
			var endPos = Vector3.Lerp(start, end, (float)(i + 1) / steps);
			Gizmos.color = Color.Lerp(startColor, endColor, (float)i / steps);
			Gizmos.DrawLine(startPos, endPos);
		}
	}
}
