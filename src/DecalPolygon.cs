using UnityEngine;

/// <summary>
/// A convex polygon of a decal mesh, with a normal and tangent per vertex. A triangle clipped by the
/// six planes of the decal box has at most nine vertices.
/// </summary>
public class DecalPolygon
{
	const int MaxVertices = 9;

	public int verticeCount;
	public Vector3[] vertice = new Vector3[MaxVertices];
	public Vector3[] normal = new Vector3[MaxVertices];
	public Vector4[] tangent = new Vector4[MaxVertices];

	/// <summary>
	/// Keeps the part of the polygon on the plane's front side (dot(n, v) + w >= 0), cutting edges
	/// that cross it. Returns null when less than a triangle is left.
	/// </summary>
	public static DecalPolygon ClipPolygonAgainstPlane(DecalPolygon polygon, Vector4 plane)
	{
		Vector3 planeNormal = new Vector3(plane.x, plane.y, plane.z);
		int count = polygon.verticeCount;
		float[] distance = new float[count];
		bool anyInside = false;
		bool allInside = true;
		for (int i = 0; i < count; i++)
		{
			distance[i] = Vector3.Dot(planeNormal, polygon.vertice[i]) + plane.w;
			if (distance[i] >= 0f) anyInside = true; else allInside = false;
		}
		if (!anyInside) return null;
		if (allInside) return polygon;

		DecalPolygon result = new DecalPolygon();
		for (int i = 0; i < count; i++)
		{
			int next = (i + 1) % count;
			bool inside = distance[i] >= 0f;
			if (inside) AddVertex(result, polygon.vertice[i], polygon.normal[i], polygon.tangent[i]);
			if (inside != (distance[next] >= 0f))
			{
				float t = distance[i] / (distance[i] - distance[next]);
				AddVertex(result,
					Vector3.Lerp(polygon.vertice[i], polygon.vertice[next], t),
					Vector3.Lerp(polygon.normal[i], polygon.normal[next], t).normalized,
					Vector4.Lerp(polygon.tangent[i], polygon.tangent[next], t));
			}
		}
		return result.verticeCount >= 3 ? result : null;
	}

	static void AddVertex(DecalPolygon polygon, Vector3 vertex, Vector3 vertexNormal, Vector4 vertexTangent)
	{
		if (polygon.verticeCount >= MaxVertices) return;
		polygon.vertice[polygon.verticeCount] = vertex;
		polygon.normal[polygon.verticeCount] = vertexNormal;
		polygon.tangent[polygon.verticeCount] = vertexTangent;
		polygon.verticeCount++;
	}
}
