// Stand-in for UnityEngine.Collider and its kinds (engine): shapes keep their settings and give world bounds (shapes approximated by boxes) for the Physics queries; nothing is simulated.
using System;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody { get { return gameObject != null ? GetComponentInParent<Rigidbody>() : null; } }
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
		public Bounds bounds { get { return Physics.WorldBounds(transform, LocalBounds()); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float t;
			Vector3 n;
			Vector3 d = ray.direction.normalized;
			if (!Physics.RayBox(ray.origin, d, bounds, out t, out n) || t > maxDistance) return false;
			hitInfo = new RaycastHit { m_collider = this, distance = t, point = ray.origin + d * t, normal = n };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * (2f * radius)); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Bounds LocalBounds() { return Physics.CapsuleBounds(center, radius, height, direction); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Bounds LocalBounds() { return Physics.CapsuleBounds(center, radius, height, 1); }

		public CollisionFlags Move(Vector3 motion)
		{
			// Moves by the full motion with no collision and returns None with isGrounded never
			// set, unlike Unity, which slides along colliders and reports what it touched.
			transform.position = transform.position + motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}
}
