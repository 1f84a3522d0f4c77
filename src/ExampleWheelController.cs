/*
 * Spins a rigidbody wheel about its local X axis with the up and down arrow keys, and passes the
 * spin rate to the _MotionAmount property of an optional renderer's material.
 */
using UnityEngine;

public partial class ExampleWheelController : MonoBehaviour
{
	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100f;
	}
	
	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// ForceMode.Acceleration makes the torque independent of the body's mass.
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
		} 
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
		}

		// Dividing by the 100 cap from Start gives -1..1; the clamp keeps only ±0.25, reached at
		// 25 rad/s.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100;

		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
		}
	}

	static class Uniforms
	{
		public static readonly int _MotionAmount;
		static Uniforms()
		{
			_MotionAmount = Shader.PropertyToID("_MotionAmount");
		}
	}
}
