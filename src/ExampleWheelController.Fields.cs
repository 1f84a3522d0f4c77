using UnityEngine;

public partial class ExampleWheelController
{
	/// <summary>
	/// acceleration has no initializer, so it is 0 unless set.
	/// </summary>
	public float acceleration;
	public Rigidbody m_Rigidbody;
	public Renderer motionVectorRenderer;
}
