// Stand-in for UnityEngine.Physics (engine): no simulation; Raycast, Linecast, OverlapSphere and CheckCapsule test the live enabled colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			if (t == null) return local;
			Vector3 c = local.center, e = local.extents;
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) != 0 ? e.x : -e.x), c.y + ((i & 2) != 0 ? e.y : -e.y), c.z + ((i & 4) != 0 ? e.z : -e.z)));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		internal static Bounds CapsuleBounds(Vector3 center, float radius, float height, int direction)
		{
			float d = 2f * radius, len = Math.Max(height, d);
			return new Bounds(center, new Vector3(direction == 0 ? len : d, direction == 1 ? len : d, direction == 2 ? len : d));
		}

		static IEnumerable<Collider> Live(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
					yield return c;
		}

		// Slab test of a ray against a box; a ray starting inside the box does not hit it, as in the engine.
		internal static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float enter, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			Vector3 bmin = b.min, bmax = b.max;
			enter = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? bmin.x : i == 1 ? bmin.y : bmin.z, hi = i == 0 ? bmax.x : i == 1 ? bmax.y : bmax.z;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				float s = -1f;
				if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			enter = tmin;
			normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (direction == Vector3.zero) return false;
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Live(layerMask))
			{
				float t;
				Vector3 n;
				if (RayBox(origin, d, c.bounds, out t, out n) && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { m_collider = c, distance = t, point = origin + d * t, normal = n };
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		static float SqrDistance(Bounds b, Vector3 p)
		{
			Vector3 q = Vector3.Max(b.min, Vector3.Min(b.max, p));
			return (q - p).sqrMagnitude;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Live(layerMask))
				if (SqrDistance(c.bounds, position) <= radius * radius) hits.Add(c);
			return hits.ToArray();
		}

		/// <summary>
		/// Tests the capsule's enclosing box against each collider's bounds box, so it can report a
		/// hit where Unity's exact capsule test would not.
		/// </summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			Vector3 r = Vector3.one * radius;
			Vector3 min = Vector3.Min(start, end) - r, max = Vector3.Max(start, end) + r;
			foreach (Collider c in Live(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 bmin = b.min, bmax = b.max;
				if (bmin.x <= max.x && bmax.x >= min.x && bmin.y <= max.y && bmax.y >= min.y && bmin.z <= max.z && bmax.z >= min.z) return true;
			}
			return false;
		}

		/// <summary>
		/// Does nothing, unlike Unity, which stops the two colliders from colliding with each
		/// other.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
	}
}
