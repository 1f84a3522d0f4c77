// Stand-in for UnityEngine.RaycastHit, ContactPoint, Collision and ControllerColliderHit (engine): plain hit data filled by the Physics queries.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_collider;

		public Collider collider { get { return m_collider; } }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
	}
}
