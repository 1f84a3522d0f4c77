// Stand-in for UnityEngine.Rigidbody (engine): keeps velocities and flags; forces change the velocities; nothing is simulated.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		const float Step = 0.02f;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }

		Vector3 Change(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				// Force and Acceleration assume a fixed 0.02 s step, where Unity uses
				// Time.fixedDeltaTime.
				case ForceMode.Force: return force * (Step / mass);
				case ForceMode.Acceleration: return force * Step;
				case ForceMode.Impulse: return force / mass;
				default: return force;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity = velocity + Change(force, mode); }
		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			Vector3 w = angularVelocity + transform.rotation * Change(torque, mode);
			angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 0f ? d / dist : Vector3.up;
			AddForce(dir * (explosionForce * scale), ForceMode.Force);
		}
	}
}
